/*
 * Checks the menu scene: what opening it stores and prints, the fade texture's alpha over time,
 * the exit dialog on Escape, the choice of mode and the scene load, the settings links and the
 * music toggle. Each test starts with the menu already open, so a bare Run() returns the text
 * shown in the first frame.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void OpeningTheMenuSetsPrefsAndModeAndFadesIn()
    {
        string shown = Run();
        // The stub's PlayerPrefs is a SortedDictionary, so the keys are listed in sorted order.
        Assert.Contains("PlayerPrefs: IS_SOUND_EFFECTS_ACTIVE 1, PlayingCounter 1, Value 1", shown);
        Assert.Contains("Ad1 Main Menu", printed.ToString());
        Assert.Equal(GameMode.Arcade, Game.gamemode);
        Assert.False(Game.isTutorial);
        Assert.Contains("texture fade (0, 0, 1280, 720) color (0, 0, 0, 1)", shown);
        // The fade's alpha falls from 1 to 0.5 within 2.48 s more, and the texture is gone 2.52 s
        // after that.
        Assert.Contains("color (0, 0, 0, 0.5)", Run("wait 2.48"));
        Assert.DoesNotContain("texture fade", Run("wait 2.52"));
    }

    [Fact]
    public void ValueFlipsAtEachOpeningAndEachPause()
    {
        // Value is 1 at opening, becomes 2 at the pause and goes back to 1 when Home reopens the
        // menu; a stored 7 also becomes 1 at the pause.
        Assert.Equal(1, PlayerPrefs.GetInt("Value"));
        Arcade(1);
        Run("click Pause");
        Assert.Equal(2, PlayerPrefs.GetInt("Value"));
        Run("click Home", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Value"));
        PlayerPrefs.SetInt("Value", 7);
        Arcade(1);
        Run("click Pause");
        Assert.Equal(1, PlayerPrefs.GetInt("Value"));
    }

    [Fact]
    public void PlayShowsTheModesUnderAFadeOutThenIn()
    {
        Run("wait 5", "click Play");
        Assert.False(Shown("Menu"));
        Assert.True(Shown("Selection"));
        // Play first fades out, reaching alpha 0.88 at 0.2 s and 1 at 0.24 s, then fades back in,
        // passing 0.5 after 0.5 s more.
        Assert.Contains("color (0, 0, 0, 0.88)", Run("wait 0.2"));
        Assert.Contains("color (0, 0, 0, 1)", Run("wait 0.04"));
        Assert.Contains("color (0, 0, 0, 0.5)", Run("wait 0.5"));
        Assert.DoesNotContain("texture fade", Run("wait 0.52"));
    }

    [Fact]
    public void BackKeyTogglesTheExitDialog()
    {
        Run("key Escape");
        Assert.True(Shown("ExitDialog"));
        Run("key Escape");
        Assert.False(Shown("ExitDialog"));
    }

    [Fact]
    public void ExitHidesTheDialogAndQuits()
    {
        Run("key Escape", "click Exit");
        Assert.False(Shown("ExitDialog"));
        Assert.True(Engine.quit);
        Assert.Contains("Application.Quit", printed.ToString());
    }

    [Fact]
    public void ModeChoiceShowsLoadingAndLoadsTheFightScene()
    {
        var loading = Object.FindObjectOfType<ModeSelection>().Loading;
        Run("click Play", "click VS");
        Assert.True(loading.activeSelf);
        Assert.Equal(GameMode.VSMode, Game.gamemode);
        // VS sets its mode and loads level 2 with the VS panel, while Knockout shows the arcade
        // panel instead.
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Shown("VSPanel"));
        Assert.False(Shown("ArcadePanel"));
        Host.Start();
        Run("click Play", "click Knockout");
        Assert.Equal(GameMode.Knockout, Game.gamemode);
        Assert.True(Shown("ArcadePanel"));
    }

    [Fact]
    public void ModeOutsideOneToThreeKeepsTheModeAndStillLoads()
    {
        Game.gamemode = GameMode.Knockout;
        // Mode 4 is outside 1 to 3, so the mode set beforehand stays, and the wait lets level 2
        // load anyway.
        Object.FindObjectOfType<ModeSelection>().modeSelected(4);
        Run("wait 0.02");
        Assert.Equal(GameMode.Knockout, Game.gamemode);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SettingsShowAndHideTheThreeLinkButtons()
    {
        Run("click SettingsBtn");
        Assert.True(Shown("RateUsBtn") && Shown("MoreFunBtn") && Shown("FacebookBtn"));
        Run("click SettingsBtn");
        Assert.False(Shown("RateUsBtn") || Shown("MoreFunBtn") || Shown("FacebookBtn"));
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Run("click SettingsBtn", "click RateUsBtn", "click MoreFunBtn", "click FacebookBtn", "key Escape", "click Rate");
        var opened = printed.ToString().Split('\n').Where(l => l.StartsWith("Application.OpenURL")).ToArray();
        // RateUsBtn and the exit dialog's Rate open the same page, so the first and fourth URLs
        // match.
        Assert.Equal(4, opened.Length);
        Assert.Equal(opened[0], opened[3]);
        Assert.Contains("facebook", opened[2]);
        Assert.False(Shown("ExitDialog"));
    }

    [Fact]
    public void SoundButtonTogglesTheMusicAcrossScenes()
    {
        string shown = Run("click SoundBtn");
        Assert.Contains("SoundManager (playing)", shown);
        Assert.Contains("SoundBtn [sound_off", shown);
        Assert.Contains("click (playing)", shown);
        Assert.True(Game.isMusic);
        Run("click Play", "click Arcade", "click Start", "click Pause", "click Home", "wait 0.1");
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        // The music keeps playing after going home and back, and only one SoundManager is left.
        Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        shown = Run("click SoundBtn");
        Assert.DoesNotContain("(playing)", shown);
        Assert.Contains("SoundBtn [sound_on", shown);
        Assert.False(Game.isMusic);
    }
}
