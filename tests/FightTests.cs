/*
 * Drives the fight scene through Play's scripted steps and checks what follows: the objects
 * GameObject.Find can see, the HUD text in the string Run returns, and the static Game fields.
 * Tests reach a fight either by menu clicks or through Arcade with a fighter number, and Win ends
 * a match. Calling Host.Start partway through begins again from the menu, so a second scenario
 * runs on fresh scenes. Shown and GameObject.Find see only objects that are active in the
 * hierarchy, so a hidden panel reads as absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Play
{
    /// <summary>Whether the live pad shows that group, or that button of its sixth group.</summary>
    static bool PadButton(int group, int button = 0) =>
        button == 0 ? Shown("Group" + group) : GameObject.Find("Group6").transform.GetChild(button - 1).gameObject.activeSelf;

    /// <summary>
    /// The bool conversion of Object skips destroyed pads, and only a root copy's name ends in
    /// (Clone), so each live instantiated pad counts once.
    /// </summary>
    static int Pads() => Engine.objects.Count(o => o && o.name.EndsWith("BtnsInput(Clone)"));

    [Fact]
    public void SelectingFightersMovesTheHighlighterAndStartsTheMatch()
    {
        Run("click Play", "click VS", "click P1Fighter2", "click P2Fighter4");
        Assert.Equal("P1Fighter2", GameObject.Find("P1Highlighter").transform.parent.gameObject.name);
        Assert.Equal("P2Fighter4", GameObject.Find("P2Highlighter").transform.parent.gameObject.name);
        // Fighter buttons are numbered from 1 and the indices from 0, so P1Fighter2 gives 1 and
        // P2Fighter4 gives 3.
        Assert.Equal((1, 3), (Game.selectedPlayer, Game.selectedEnemy));
        string shown = Run("click VSStart");
        Assert.False(Shown("VSPanel"));
        Assert.Contains("Player1Name \"Fighter 2\"", shown);
        Assert.Contains("Player2Name \"Fighter 4\"", shown);
    }

    [Fact]
    public void TheHudShowsNamesTimerLifeAlertAndThumbnails()
    {
        // Arcade(3) puts Fighter 3 against Fighter 1, so the thumbnails are numbered 3 on the left
        // and 1 on the right.
        string shown = Arcade(3);
        foreach (var line in new[] { "Player1Name \"Fighter 3\"", "Player1NameShadow \"Fighter 3\"", "Player2Name \"Fighter 1\"", "Player2NameShadow \"Fighter 1\"",
            "Timer \"99\"", "Alert \"Round 1\"", "Player1LifeBar [, fill 1]", "Player2LifeBar [, fill 1]", "P1Image [GPCharacterThumnails/3_L", "P2Image [GPCharacterThumnails/1_R" })
            Assert.Contains(line, shown);
        // After one second the timer reads 98, and a hit 1 of 250 leaves player 2's bar at 0.75 of
        // full.
        shown = Run("wait 1", "hit 1 250");
        Assert.Contains("Timer \"98\"", shown);
        Assert.Contains("Player2LifeBar [, fill 0.75]", shown);
    }

    [Fact]
    public void TouchPadsFollowTheFighterAndTheChoice()
    {
        Arcade(5);
        Assert.Equal(1, Pads());
        Assert.True(Shown("SixBtnsInput(Clone)"));
        // Fighter 5's six-button pad hides its third and sixth buttons but shows the second.
        Assert.False(PadButton(6, 3) || PadButton(6, 6));
        Assert.True(PadButton(6, 2));
        // A pad chosen in the pause menu takes effect only on Resume, which swaps the pad rather
        // than adding a second one.
        Run("click Pause", "click Select4Btns");
        Assert.Equal("select_button", GameObject.Find("Select4Btns").GetComponent<Image>().sprite.name);
        Assert.Equal("unselect_button", GameObject.Find("Select6Btns").GetComponent<Image>().sprite.name);
        Run("click Resume");
        Assert.Equal(1, Pads());
        Assert.True(Shown("FourBtnsInput(Clone)") && PadButton(2) && PadButton(6));
        Run("click Pause", "click Select6Btns", "click Select6Btns", "click Resume");
        Assert.Equal(1, Pads());
        Assert.False(PadButton(6, 3) || PadButton(6, 6));
        Host.Start();
        Run("click Play", "click Arcade", "click FourBtns", "click SixBtns", "click FourBtns", "click Start");
        Assert.Equal(1, Pads());
        Assert.True(Shown("FourBtnsInput(Clone)"));
    }

    [Fact]
    public void PauseFreezesTheMatchAndResumeUndoesIt()
    {
        Arcade(3);
        // While paused, time is scaled to 0, so a second of waiting leaves the timer at 99 and
        // both pad groups hidden.
        string shown = Run("click Pause", "wait 1");
        Assert.Contains("P1 [3,", shown);
        Assert.Contains("P2 [1,", shown);
        Assert.Contains("timeScale 0", shown);
        Assert.Contains("Timer \"99\"", shown);
        Assert.False(PadButton(2) || PadButton(6));
        shown = Run("click Resume", "wait 1");
        Assert.False(Shown("PauseDialog"));
        Assert.True(PadButton(2) && PadButton(6));
        Assert.Contains("Timer \"98\"", shown);
    }

    [Fact]
    public void ARoundWonLightsOneStarOfTheWinner()
    {
        // A hit 2 of 1000 ends the round for player 2 and lights only the first of P2Stars.
        Run("click Play", "click VS", "click VSStart", "hit 2 1000", "wait 0.1");
        Assert.True(Shown("P2Stars") && GameObject.Find("P2Stars").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(GameObject.Find("P2Stars").transform.GetChild(1).gameObject.activeSelf);
        Run("hit 1 1000", "wait 0.1");
        Assert.True(GameObject.Find("P1Stars").transform.GetChild(0).gameObject.activeSelf);
        Host.Start();
        Run("click Play", "click Knockout", "click Start", "hit 1 1000", "wait 0.1");
        Assert.Equal(0, Game.player1Rounds);
    }

    [Fact]
    public void TheMatchEndShowsTheDialogAndAdvancesTheStage()
    {
        Arcade(3);
        string shown = Win();
        Assert.Contains("CompletionDialog", shown);
        Assert.Contains("P1 [3,", shown);
        Assert.Contains("P2 [lose/1,", shown);
        Assert.Contains("P1Stars\n      Star1\n      Star2\n    P2Stars", shown);
        Assert.True(Shown("Next"));
        // PlayingCounter rises from 1 to 2 with the match, and winning the first stage moves to
        // level 1 and enemy index 1, shown as Fighter 2.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingCounter"));
        Assert.Equal((1, 1), (Game.currentLevel, Game.selectedEnemy));
        Run("click Restart", "click Start");
        shown = Win(2);
        Assert.Contains("FailureDialog", shown);
        Assert.Contains("P1 [lose/3,", shown);
        Assert.Contains("P2 [1,", shown);
    }

    [Fact]
    public void NextIsHiddenInVSModeEvenAfterARestart()
    {
        Run("click Play", "click VS", "click VSStart");
        Win();
        Assert.False(Shown("Next"));
        Assert.Contains("Player2Name \"Fighter 1\"", Run("click Restart", "click VSStart"));
        Win();
        Assert.True(Shown("CompletionDialog"));
        Assert.False(Shown("Next"));
    }

    [Fact]
    public void NextIsHiddenAfterTheLastStage()
    {
        Arcade(1);
        // Stages 1 to 7 each end with Next, which leads to the next fighter; the eighth win, at
        // level 8, hides Next.
        for (int stage = 1; stage < 8; stage++)
        {
            Win();
            Assert.True(Shown("Next"));
            Run("click Next", "wait 0.02");
            Assert.Contains("Player2Name \"Fighter " + (stage + 1) + "\"", Host.Show());
        }
        Win();
        Assert.Equal(8, Game.currentLevel);
        Assert.True(Shown("CompletionDialog"));
        Assert.False(Shown("Next"));
    }

    [Fact]
    public void AfterTheMatchNextRestartAndHome()
    {
        Arcade(3);
        Win();
        string shown = Run("click Next", "wait 0.02");
        Assert.False(Shown("ArcadePanel"));
        Assert.Contains("Player2Name \"Fighter 2\"", shown);
        Win();
        shown = Run("click Restart", "wait 0.02", "hit 1 1000", "wait 0.1");
        Assert.Contains("Player2Name \"Fighter 2\"", shown);
        // Restart keeps the same enemy and starts the stars over, so one won round shows a single
        // star.
        Assert.Contains("P1Stars\n      Star1\n    P2Stars", shown);
        shown = Run("click Pause", "click Restart", "wait 0.02");
        Assert.False(Shown("ArcadePanel"));
        Assert.Contains("Player2Name \"Fighter 2\"", shown);
        Run("click Pause", "click Home", "wait 0.02");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        // Home returns to level 1, sets the time scale back to 1 and resets the level, enemy,
        // rounds and replay flag.
        Assert.Equal((0, 0, 0, false), (Game.currentLevel, Game.selectedEnemy, Game.player1Rounds, Game.isReplay));
    }
}
