// The host: it does Unity's part for the game's scripts. It builds the menu (1) and fight (2) scenes
// in code, wired as Unity's inspector would, runs the frames and takes the player's typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The two touch pads built once by Start under the kept Assets holder; BuildFight hands both
    /// to gameplay each time the fight scene is built, and only the six-button one is also UFE's
    /// control prefab.
    /// </summary>
    static GameObject sixBtnsInput, fourBtnsInput;

    /// <summary>
    /// Runs Start once, then one command per input line until input ends or a script sets
    /// Engine.quit; Run also runs each command's frames.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>From a reset engine and UFE: UFE's config and the touch pads once, then scene 1.</summary>
    public static void Start()
    {
        // Both resets come first so a repeated Start begins from nothing: the engine drops every
        // object, scene builder and pref, and UFE drops the event handlers left by earlier scripts
        // along with the fight state.
        Engine.Reset();
        UFE.Reset();
        // Eight fighters of 1000 life points each, a 99-second timer and three rounds, so UFE ends
        // the match at a side's second round win (2 > 3 / 2f).
        UFE.config = new GlobalInfo
        {
            characters = Enumerable.Range(1, 8).Select(n => new CharacterInfo { name = "Fighter " + n, characterName = "Fighter " + n, lifePoints = 1000 }).ToArray(),
            roundOptions = { timer = 99, hasTimer = true, totalRounds = 3 },
            guiOptions = { roundWonMarker = new Texture2D(30, 30) { name = "roundWon" }, lifeBarOptions1 = LifeBar(), lifeBarOptions2 = LifeBar() },
        };
        // The pads are kept across loads like prefab assets, under an inactive holder.
        var assets = Node("Assets", null, false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        // UFE.StartGame instantiates this prefab only while UFE.controlFreakPrefab is null, which
        // UFE.Reset clears, and keeps that copy there.
        UFE.config.inputOptions.controlFreakPrefab = sixBtnsInput = Pad("SixBtnsInput", assets);
        fourBtnsInput = Pad("FourBtnsInput", assets);
        // The single font entry keeps the default FontId, Font1, so UFE.GetFont(Font1) finds it;
        // its GUIText node sits under the inactive holder like the pads.
        UFE.config.fontOptions = new[] { new FontOptions { fontPrefab = Node("Font", assets).AddComponent<GUIText>().gameObject } };
        // Index 1 is the menu and 2 the fight; a load must name one of these, since Engine's Load
        // calls scenes[level] directly and the dictionary throws on any other key.
        Engine.scenes[1] = BuildMenu;
        Engine.scenes[2] = BuildFight;
        Application.LoadLevel(1);
        // A load takes effect only at the end of Engine.Frame, so the first frame builds and wakes
        // the menu and the second runs its Start and first Update before any command is read.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Each side gets its own bar options; the 480 by 20 fill rect, offset 10,10, sits inside the
    /// 500 by 40 background.
    /// </summary>
    static GUIBarOptions LifeBar() => new GUIBarOptions
    {
        backgroundImage = new Texture2D(500, 40) { name = "lifeBack" },
        fillImage = new Texture2D(480, 20) { name = "lifeFill" },
        backgroundRect = new Rect(20, 20, 500, 40),
        fillRect = new Rect(10, 10, 480, 20),
    };

    /// <summary>root > child > six groups; the sixth group holds six buttons.</summary>
    static GameObject Pad(string name, GameObject assets)
    {
        var pad = Node(name, assets);
        var groups = Node("Groups", Node("Root", pad));
        for (int i = 1; i <= 6; i++) Node("Group" + i, groups);
        // GetChild(5) is the sixth group only because the loop above has just made the groups as
        // the holder's first and only children.
        for (int i = 1; i <= 6; i++) Node("Button" + i, groups.transform.GetChild(5).gameObject);
        return pad;
    }

    /// <summary>Runs one command, then one frame (`wait` runs its own frames).</summary>
    public static void Run(string line)
    {
        // Text after '#' is a comment and runs of spaces collapse, so "gui Next Stage 2  # x"
        // gives the words gui, Next, Stage, 2 and rest "Next Stage 2"; a blank or comment-only
        // line returns with no frame.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        // One frame by default; only wait changes it, an unknown command returns before the frame
        // loop, and a command that throws still gets its frame.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    // Takes the first button in FindObjectsOfType order whose name matches
                    // exactly; names repeat (Home and Restart in all three dialogs, SixBtns and
                    // FourBtns in both panels), so which one is hit depends on which of them the
                    // search returns.
                    var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == rest);
                    if (button == null) Console.WriteLine("No active button " + rest);
                    else button.onClick.Invoke();
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw, which is reported below; a
                    // parsed key stays in Input.down for just this one frame, since Engine.Frame
                    // clears it at its end.
                    Input.down.Add(Enum.Parse<KeyCode>(rest));
                    break;
                case "gui":
                    // A last number is taken as the count only when at least two words follow gui:
                    // "gui Next Stage 2" passes "Next Stage" and 2, while "gui 2" passes "2" and
                    // 1.
                    bool numbered = words.Length > 2 && int.TryParse(words[^1], out _);
                    GUI.Click(numbered ? string.Join(" ", words[1..^1]) : rest, numbered ? int.Parse(words[^1]) : 1);
                    break;
                case "wait":
                    // Seconds become fixed steps, rounded: with a step of 0.02, "wait 1.5" runs 75
                    // frames; steps are counted the same while timeScale is 0, and zero or less
                    // runs none.
                    frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.fixedDeltaTime);
                    break;
                case "hit":
                    // A missing or unparsable word throws and is reported below; UFE.Hit itself
                    // ignores hits outside a running round, while paused or at timeScale 0.
                    UFE.Hit(int.Parse(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    // The snapshot is taken before this command's frame runs.
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("Unknown command " + words[0]);
                    return;
            }
        }
        catch (Exception e)
        {
            // Reported on standard error and not rethrown, so a bad line neither stops the loop in
            // Main nor skips the frame below.
            Console.Error.WriteLine(e);
        }
        // Stops at once when a script sets Engine.quit in the middle of a wait, and Main then
        // stops reading.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>What a player sees: the active objects, GameManager, PlayerPrefs and the last OnGUI.</summary>
    public static string Show()
    {
        // Invariant formatting keeps the decimal point as '.' whatever the machine's culture, as
        // for the fill values in Tree.
        var text = new StringBuilder(FormattableString.Invariant($"scene {Application.loadedLevel}, timeScale {Time.timeScale}\n"));
        // Only roots start a walk; Tree stops at an inactive object, so a hidden parent hides its
        // whole subtree, the inactive Assets holder with both pads included.
        foreach (var o in Engine.objects.Where(o => o.transform.parent == null)) Tree(text, o, 1);
        var manager = GameManager.Instance;
        // Only public instance fields declared on GameManager itself, not those of its singleton
        // base, each as name and value.
        text.AppendLine("GameManager: " + string.Join(", ", typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => f.Name + " " + f.GetValue(manager))));
        text.AppendLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " " + p.Value)));
        text.AppendLine("OnGUI:");
        // Engine.Frame ends with the repaint pass, so these are the calls of what the frame drew.
        foreach (var call in GUI.drawn) text.AppendLine("  " + call);
        return text.ToString();
    }

    /// <summary>
    /// Indents two spaces per depth and visits children in child order; a line adds a Text or
    /// GUIText string in quotes, an Image's sprite name and fill, and "(playing)" for playing
    /// audio.
    /// </summary>
    static void Tree(StringBuilder text, GameObject o, int depth)
    {
        // An object inactive by itself is skipped together with all its children, even active
        // ones.
        if (!o || !o.activeSelf) return;
        text.Append(' ', 2 * depth).Append(o.name);
        if (o.GetComponent<Text>() is Text label) text.Append(" \"" + label.text + "\"");
        if (o.GetComponent<GUIText>() is GUIText guiText) text.Append(" \"" + guiText.text + "\"");
        // Fill prints with up to two decimals: 1 gives "1", 0.5 gives "0.5", 0.333 gives "0.33";
        // no sprite leaves the name empty.
        if (o.GetComponent<Image>() is Image image) text.Append(FormattableString.Invariant($" [{image.sprite?.name}, fill {image.fillAmount:0.##}]"));
        if (o.GetComponent<AudioSource>()?.isPlaying == true) text.Append(" (playing)");
        text.AppendLine();
        for (int i = 0; i < o.transform.childCount; i++) Tree(text, o.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>
    /// Parent and active flag are set before any component exists, so a component later added to a
    /// node made inactive sees an inactive hierarchy and is not woken by Attach.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.SetActive(active);
        return node;
    }

    static GameObject Clickable(string name, GameObject parent, Action onClick, bool active = true)
    {
        var node = Node(name, parent, active);
        node.AddComponent<Button>().onClick.AddListener(onClick);
        return node;
    }

    static Text Label(string name, GameObject parent) => Node(name, parent).AddComponent<Text>();
    static Image Picture(string name, GameObject parent) => Node(name, parent).AddComponent<Image>();

    /// <summary>
    /// Called by Engine's Load while building is set, so no Awake runs until every reference below
    /// is wired; then Awakes run in creation order.
    /// </summary>
    static void BuildMenu()
    {
        var sound = Node("SoundManager", null);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        Node("click", null).AddComponent<AudioSource>();
        var mainMenu = Node("MainMenu", null).AddComponent<MainMenu>();
        var modes = Node("ModeSelection", null).AddComponent<ModeSelection>();
        mainMenu.menu = Node("Menu", mainMenu.gameObject);
        Clickable("Play", mainMenu.menu, mainMenu.StartCharacterSelect);
        // Selection, ExitDialog, Loading and the three link buttons start hidden; the buttons
        // shown at first are Play, SettingsBtn and SoundBtn.
        mainMenu.selection = Node("Selection", mainMenu.gameObject, false);
        // The three mode buttons pass 1, 2 and 3 to modeSelected.
        Clickable("Arcade", mainMenu.selection, () => modes.modeSelected(1));
        Clickable("VS", mainMenu.selection, () => modes.modeSelected(2));
        Clickable("Knockout", mainMenu.selection, () => modes.modeSelected(3));
        modes.exitDialog = Node("ExitDialog", modes.gameObject, false);
        Clickable("Exit", modes.exitDialog, modes.exit);
        Clickable("Rate", modes.exitDialog, modes.rateUs);
        modes.Loading = Node("Loading", modes.gameObject, false);
        modes.rateUsBtn = Clickable("RateUsBtn", modes.gameObject, modes.rateUs, false);
        modes.moreFunBtn = Clickable("MoreFunBtn", modes.gameObject, modes.moreFun, false);
        modes.facebookBtn = Clickable("FacebookBtn", modes.gameObject, modes.facebook, false);
        Clickable("SettingsBtn", modes.gameObject, modes.settingsBtnPressed);
        Clickable("SoundBtn", modes.gameObject, modes.soundsSettings).AddComponent<Image>().sprite = Resources.Load<Sprite>("sound_on");
    }

    /// <summary>
    /// Built with Awake held back like the menu; Awakes then run in creation order, so
    /// SelectionScene's Awake can hide the hud before gameplay's own Awake is reached, and at
    /// currentLevel 0 or below gameplay stays asleep until startBtnPressed shows the hud.
    /// </summary>
    static void BuildFight()
    {
        Node("UFE", null).AddComponent<UFE>();
        Node("GUI", null).AddComponent<GUIScript>().customSkin = new GUISkin();
        var selection = Node("Selection", null).AddComponent<SelectionScene>();
        var hud = Node("Gameplay", null);
        var play = hud.AddComponent<gameplay>();
        // Must be set before Awake, since SelectionScene.Awake hides this hud by this reference.
        selection.gameplay = hud;
        play.selectionScript = selection;
        play.SixBtnsInput = sixBtnsInput;
        play.FourBtnsInput = fourBtnsInput;

        selection.ArcadePanel = Node("ArcadePanel", selection.gameObject);
        var highlighter = Node("Highlighter", selection.ArcadePanel);
        // Indices 0 to 7 match config.characters, which startBtnPressed reads by selectedPlayer
        // and selectedEnemy.
        for (int n = 1; n <= 8; n++) Fighter("Fighter" + n, selection.ArcadePanel, highlighter, selection.playerSelected, n - 1);
        Clickable("Start", selection.ArcadePanel, selection.startBtnPressed);
        selection.VSPanel = Node("VSPanel", selection.gameObject);
        var highlighter1 = Node("P1Highlighter", selection.VSPanel);
        var highlighter2 = Node("P2Highlighter", selection.VSPanel);
        for (int n = 1; n <= 8; n++) Fighter("P1Fighter" + n, selection.VSPanel, highlighter1, selection.playerSelected, n - 1);
        // In VS the second row sets the enemy; outside VS startBtnPressed replaces the enemy with
        // currentLevel, so the Arcade panel offers only the player's choice.
        for (int n = 1; n <= 8; n++) Fighter("P2Fighter" + n, selection.VSPanel, highlighter2, selection.enemySelected, n - 1);
        Clickable("VSStart", selection.VSPanel, selection.startBtnPressed);
        // Both panels carry buttons of the same names; SelectionScene.Awake leaves exactly one
        // panel active, the VS one for VSMode and the Arcade one otherwise.
        foreach (var panel in new[] { selection.ArcadePanel, selection.VSPanel })
        {
            Clickable("SixBtns", panel, play.SixBtns);
            Clickable("FourBtns", panel, play.FourBtns);
        }

        play.player1Name = Label("Player1Name", hud);
        play.player1NameShadow = Label("Player1NameShadow", hud);
        play.player2Name = Label("Player2Name", hud);
        play.player2NameShadow = Label("Player2NameShadow", hud);
        play.Timer = Label("Timer", hud);
        play.Alert = Label("Alert", hud);
        play.player1LifeBar = Picture("Player1LifeBar", hud);
        play.player2LifeBar = Picture("Player2LifeBar", hud);
        play.P1Image = Picture("P1Image", hud).gameObject;
        play.P2Image = Picture("P2Image", hud).gameObject;
        foreach (var stars in new[] { Node("P1Stars", hud), Node("P2Stars", hud) })
            for (int i = 1; i <= 3; i++) Node("Star" + i, stars, false);
        Clickable("Pause", hud, play.Pause);
        // The three dialogs start hidden, each with its own P1, P2, Home and Restart; only the
        // completion dialog gets Next, kept in nextBtn.
        play.pauseDialog = Dialog("PauseDialog", hud, play);
        Clickable("Resume", play.pauseDialog, play.Resume);
        Clickable("Select4Btns", play.pauseDialog, play.select4BtnControl).AddComponent<Image>();
        Clickable("Select6Btns", play.pauseDialog, play.select6BtnControl).AddComponent<Image>();
        play.completionDialog = Dialog("CompletionDialog", hud, play);
        play.nextBtn = Clickable("Next", play.completionDialog, play.nextLevel);
        play.failureDialog = Dialog("FailureDialog", hud, play);
    }

    static void Fighter(string name, GameObject panel, GameObject highlighter, Action<int> select, int index)
    {
        HighLighter fighter = null;
        // fighter is declared first so the lambda can capture it; it is assigned before any click
        // can run the lambda, which highlights that fighter and then passes its 0-based index to
        // select.
        fighter = Clickable(name, panel, () => { fighter.highlightSekected(); select(index); }).AddComponent<HighLighter>();
        fighter.highligter = highlighter;
    }

    static GameObject Dialog(string name, GameObject hud, gameplay play)
    {
        var dialog = Node(name, hud, false);
        Picture("P1", dialog);
        Picture("P2", dialog);
        Clickable("Home", dialog, play.home);
        Clickable("Restart", dialog, play.restart);
        return dialog;
    }
}
