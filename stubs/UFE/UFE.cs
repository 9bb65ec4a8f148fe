// Stand-in for the UFE fighting engine's UFE class: the static members and events that the game's
// scripts use, and a plain fight computed from the host's hits: life, timer, rounds, alerts, game
// end and pause. UFE's own screens (intro, stage and character select) are not rebuilt.
using System;
using System.Linq;
using UnityEngine;

public class UFE : MonoBehaviour
{
    public static GlobalInfo config;
    public static GameObject controlFreakPrefab;
    public static bool isCInputInstalled;

    public static event Action<CharacterInfo, CharacterInfo, StageOptions> OnGameBegin;
    public static event Action<CharacterInfo, CharacterInfo> OnGameEnds;
    public static event Action<int> OnRoundBegins;
    public static event Action<CharacterInfo, CharacterInfo> OnRoundEnds;
    public static event Action<float, CharacterInfo> OnLifePointsChange;
    public static event Action<string, CharacterInfo> OnNewAlert;
    public static event Action<HitBox, MoveInfo, CharacterInfo> OnHit;
    public static event Action<MoveInfo, CharacterInfo> OnMove;
    public static event Action<float> OnTimer;
    public static event Action<InputReferences[], int> OnInput;

    static readonly Texture2D buttonIcon = new Texture2D(32, 32) { name = "button" };
    static readonly AbstractInputController controller = new();
    static CharacterInfo player1, player2;
    static ControlsScript player1Controls, player2Controls;
    static bool gameRunning, roundPending, roundRunning, paused, soundFX, music;
    static int round;
    static float timer, volume;
    static bool[] cpu;

    /// <summary>Clears the events and the fight.</summary>
    public static void Reset()
    {
        OnGameBegin = null; OnGameEnds = null; OnRoundBegins = null; OnRoundEnds = null; OnLifePointsChange = null;
        OnNewAlert = null; OnHit = null; OnMove = null; OnTimer = null; OnInput = null;
        gameRunning = roundPending = roundRunning = paused = false;
        soundFX = music = true;
        volume = 1;
        cpu = new bool[3];
        controlFreakPrefab = null;
    }

    public static void StartGame()
    {
        player1 = config.player1Character;
        // A mirror match fights a copy, so each side keeps its own life.
        player2 = config.player2Character = config.player2Character == player1 ? (CharacterInfo)Instantiate(player1) : config.player2Character;
        player1Controls = new ControlsScript();
        player2Controls = new ControlsScript { opControlsScript = player1Controls };
        player1Controls.opControlsScript = player2Controls;
        Refill();
        round = 1;
        if (config.inputOptions.controlFreakPrefab != null && controlFreakPrefab == null)
            controlFreakPrefab = (GameObject)Instantiate(config.inputOptions.controlFreakPrefab);
        gameRunning = roundPending = true;
        roundRunning = false;
        OnGameBegin?.Invoke(player1, player2, null);
    }

    /// <summary>Both fighters to full life and the timer to its start.</summary>
    static void Refill()
    {
        player1.currentLifePoints = player1.lifePoints;
        player2.currentLifePoints = player2.lifePoints;
        timer = config.roundOptions.timer;
    }

    public static void EndGame() => gameRunning = roundPending = roundRunning = false;

    void FixedUpdate()
    {
        foreach (var update in FindObjectsOfType<UFEUpdate>()) update.DoFixedUpdate();
        if (!gameRunning || paused) return;
        if (roundPending)
        {
            roundPending = false;
            roundRunning = true;
            Refill();
            OnRoundBegins?.Invoke(round);
            OnNewAlert?.Invoke("Round " + round, null);
        }
        else if (roundRunning && config.roundOptions.hasTimer)
        {
            timer = Mathf.Max(0, timer - Time.fixedDeltaTime);
            OnTimer?.Invoke(timer);
            if (timer == 0) EndRound(player1.currentLifePoints > player2.currentLifePoints ? 1 : 2);
        }
    }

    /// <summary>The host's hit: the player's button press, and points off the other fighter's life.</summary>
    public static void Hit(int player, float points)
    {
        if (!roundRunning || paused || Time.timeScale == 0) return;
        OnInput?.Invoke(new[] { new InputReferences { activeIcon = buttonIcon } }, player);
        CharacterInfo hitter = player == 1 ? player1 : player2, target = player == 1 ? player2 : player1;
        target.currentLifePoints = Mathf.Max(0, target.currentLifePoints - points);
        OnHit?.Invoke(null, null, hitter);
        OnLifePointsChange?.Invoke(target.currentLifePoints, target);
        if (target.currentLifePoints == 0) EndRound(player);
    }

    static void EndRound(int winner)
    {
        roundRunning = false;
        var (winnerInfo, loserInfo, controls) = winner == 1 ? (player1, player2, player1Controls) : (player2, player1, player2Controls);
        controls.roundsWon++;
        OnNewAlert?.Invoke("K.O.", winnerInfo);
        OnRoundEnds?.Invoke(winnerInfo, loserInfo);
        if (controls.roundsWon > config.roundOptions.totalRounds / 2f)
        {
            gameRunning = false;
            OnGameEnds?.Invoke(winnerInfo, loserInfo);
        }
        else
        {
            round++;
            roundPending = true;
        }
    }

    public static void PauseGame(bool pause) => paused = pause;
    public static bool isPaused() => paused;
    public static bool GetSoundFX() => soundFX;
    public static void SetSoundFX(bool on) => soundFX = on;
    public static bool GetMusic() => music;
    public static void SetMusic(bool on) => music = on;
    public static float GetVolume() => volume;
    public static void SetVolume(float value) => volume = value;
    public static bool GetCPU(int player) => cpu[player];
    public static void SetCPU(int player, bool on) => cpu[player] = on;
    public static void SetDebugMode(bool on) => config.debugMode = on;
    /// <summary>
    /// Here fadeTime is ignored and nothing changes on screen; UFE itself moves to the named
    /// screen.
    /// </summary>
    public static void StartIntro(float fadeTime) => print("UFE: intro screen");
    public static void StartStageSelect(float fadeTime) => print("UFE: stage select screen");
    public static void StartCharacterSelect(float fadeTime) => print("UFE: character select screen");
    public static AbstractInputController GetPlayer1Controller() => gameRunning ? controller : null;
    public static AbstractInputController GetPlayer2Controller() => gameRunning ? controller : null;
    public static ControlsScript GetPlayer1ControlsScript() => player1Controls;
    public static FontOptions GetFont(FontId fontId) => config.fontOptions.FirstOrDefault(f => f.fontId == fontId);
    public static Type SearchClass(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
}
