/*
 * Checks PlayerPreFX's bool storage and the two singleton bases, using small test behaviours built
 * on them. Reader is created before Early in a scene registered under index 3, so Reader's Awake
 * reads Early.Instance before Early's own Awake runs.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class HelperTests : Play
{
    public class Humble : PersistentHumbleSingleton<Humble> { }
    public class Early : PersistentSingleton<Early> { }
    public class Reader : MonoBehaviour { void Awake() => _ = Early.Instance; }

    [Fact]
    public void PlayerPreFXStoresBoolsAsOneAndZero()
    {
        PlayerPreFX.SetBool("on", true);
        PlayerPreFX.SetBool("off", false);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("on"), PlayerPrefs.GetInt("off")));
        Assert.True(PlayerPreFX.GetBool("on"));
        // A stored 0 wins over the default true, and only a missing key falls back to the default.
        Assert.False(PlayerPreFX.GetBool("off", true));
        Assert.True(PlayerPreFX.GetBool("missing", true));
        Assert.False(PlayerPreFX.GetBool("missing"));
    }

    [Fact]
    public void PersistentSingletonKeepsTheFirstAndDestroysLaterCopies()
    {
        var manager = GameManager.Instance;
        var sound = SoundManager.Instance;
        // Going home reloads the menu level, and afterwards the first instances are still the ones
        // returned and the only ones found.
        Run("click Play", "click Arcade", "click Start", "click Pause", "click Home", "wait 0.02");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Same(manager, GameManager.Instance);
        Assert.Same(sound, SoundManager.Instance);
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        // Read by another script's Awake before its own Awake runs, it still lives on.
        Engine.scenes[3] = () => { new GameObject("Reader").AddComponent<Reader>(); new GameObject("Early").AddComponent<Early>(); };
        Application.LoadLevel(3);
        Run("wait 0.02");
        var early = Early.Instance;
        Application.LoadLevel(1);
        Run("wait 0.02");
        // The instance that was read early must survive the load of level 1.
        Assert.True(early != null && early == Early.Instance);
    }

    [Fact]
    public void PersistentHumbleSingletonLetsTheNewestReplaceOlderOnes()
    {
        var first = new GameObject("first").AddComponent<Humble>();
        Assert.Same(first, Humble.Instance);
        Run("wait 0.1");
        var second = new GameObject("second").AddComponent<Humble>();
        // The stub's Object == operator makes the destroyed first instance compare equal to null.
        Assert.True(first == null);
        Assert.Same(second, Humble.Instance);
        Run("click Play", "click Arcade");
        Assert.Same(second, Humble.Instance);
    }
}
