/*
 * Checks the in-fight OnGUI drawing through GUI.drawn, which the GUI stub clears at the start of
 * each frame and fills with one line for each call, indented two spaces for each group level.
 * Drawn trims that indent before it matches a prefix, so nested lines are found as well. Steps
 * named gui click a queued OnGUI button by its label, and an optional number picks the Nth button
 * with that label.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuiTests : Play
{
    static string[] Drawn(string prefix) => GUI.drawn.Where(d => d.TrimStart().StartsWith(prefix)).ToArray();

    [Fact]
    public void EachHitsButtonIconIsDrawnUnderItsPlayersSide()
    {
        Arcade(3);
        Run("hit 1 10", "hit 1 10", "hit 2 10");
        // Player 1's icons sit at x 10 and player 2's at x 1238, which is the stub's 1280-wide
        // screen less 10 and the 32-pixel icon; rows step down by 32 from y 120.
        Assert.Equal(new[] { "texture button (10, 120, 32, 32)", "texture button (10, 152, 32, 32)", "texture button (1238, 120, 32, 32)" },
            Drawn("texture button").Select(d => d.Trim()));
    }

    [Fact]
    public void InputHistoryKeepsTwelveRowsAndANewRoundClearsIt()
    {
        Arcade(3);
        for (int i = 0; i < 13; i++) Run("hit 1 10");
        Assert.Equal(12, Drawn("texture button").Length);
        // Thirteen hits leave twelve rows, and the last one is at y 120 + 11 × 32 = 472.
        Assert.Contains("texture button (10, 472, 32, 32)", Drawn("texture button").Last());
        Run("hit 1 1000", "wait 0.1");
        Assert.Empty(Drawn("texture button"));
    }

    [Fact]
    public void LifeBarsDrainTowardLifeAndRoundsGetMarkers()
    {
        Assert.Contains("Font(Clone) \"99\"", Arcade(3));
        Run("hit 1 300");
        // The two leading spaces show that the bar group is nested in another group; right after
        // the hit, its width has begun to fall from 480.
        Assert.Contains("  group (10, 10, 475.2, 20)", Drawn("group (10, 10"));
        Run("wait 1");
        // A second later the width has reached 336, which is 0.7 of 480.
        Assert.Equal(new[] { "group (10, 10, 480, 20)", "group (10, 10, 336, 20)" }, Drawn("group (10, 10").Select(d => d.Trim()));
        Assert.Contains("Font(Clone) \"98\"", Host.Show());
        Run("hit 1 1000", "wait 0.1");
        Assert.Equal(new[] { "texture roundWon (520, 50, 30, 30)" }, Drawn("texture roundWon").Select(d => d.Trim()));
        Run("hit 2 1000", "wait 0.1");
        Assert.Contains("texture roundWon (700, 50, 30, 30)", Drawn("texture roundWon").Select(d => d.Trim()));
        Run("click Pause", "click Restart", "click Start");
        Assert.Single(Engine.objects, o => o && o.name == "Font(Clone)");
    }

    [Fact]
    public void OptionsMenuSwitchesEachSetting()
    {
        Arcade(3);
        Run("key Return");
        Assert.True(UFE.isPaused());
        Assert.Single(Drawn("box \"Options\""));
        // A clicked button changes its label, so the second On and the second Human are clicked
        // before the first ones, while an Nth button of that label still exists.
        Run("gui On 2", "gui On", "gui Yes", "gui Human 2", "gui Human", "gui Off 3");
        Assert.False(UFE.GetSoundFX() || UFE.GetMusic());
        Assert.True(UFE.GetCPU(1) && UFE.GetCPU(2) && UFE.config.debugMode);
        Assert.Equal(new[] { "Off", "Off", "No", "CPU", "CPU", "On" }, Drawn("button").Take(6).Select(d => d.Split('"')[1]));
        Run("hit 1 10", "gui Close");
        Assert.False(UFE.isPaused());
        Run("hit 1 10");
        Assert.Empty(Drawn("texture button"));
    }

    [Fact]
    public void OptionsPagesAndBackToMainMenu()
    {
        Arcade(3);
        Run("key Return", "gui Special Moves");
        Assert.Contains("label \"Fireball - Down, Forward, Punch (any)\"", GUI.drawn.Select(d => d.Trim()));
        Run("gui Controls");
        Assert.Contains("label \"Controls - W A S D\"", GUI.drawn.Select(d => d.Trim()));
        Run("gui Back");
        Assert.Single(Drawn("button \"Special Moves\""));
        Run("gui Back to Main Menu");
        Assert.Contains("UFE: intro screen", printed.ToString());
        Assert.False(UFE.isPaused());
        Assert.Null(UFE.GetPlayer1Controller());
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void EndMenuAsksUFEForEachScreen()
    {
        foreach (var (label, screen) in new[] { ("Stage Select", "stage select"), ("Character Select", "character select"), ("Main Menu", "intro") })
        {
            Host.Start();
            Arcade(3);
            Win();
            Assert.Single(Drawn("button \"" + label + "\""));
            Run("gui " + label);
            Assert.Contains("UFE: " + screen + " screen", printed.ToString());
            Assert.Empty(GUI.drawn);
        }
    }

    [Fact]
    public void LostConnectionStopsTheEndMenuAndTheHud()
    {
        Arcade(3);
        Run("hit 1 10");
        Object.FindObjectOfType<GUIScript>().OnConnectionLost();
        // One frame is run so that GUI.drawn holds only what that frame drew.
        Host.Run("wait 0.02");
        Assert.Empty(GUI.drawn);
        Win();
        Object.FindObjectOfType<GUIScript>().OnConnectionLost();
        Host.Run("wait 0.02");
        Assert.Empty(GUI.drawn);
    }
}
