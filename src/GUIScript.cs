/*
 * Draws the in-match HUD and the pause, controls and end-of-game menus for a two-player fight,
 * driven by UFE events. Awake subscribes the handlers and OnDestroy removes them. OnGameBegins
 * stores both characters and their starting life, creates the timer text and sets isRunning. While
 * isRunning is set, DoFixedUpdate smooths life values and toggles pause, and OnGUI draws round
 * markers, input history, life bars and gauge bars laid out in 1280x720 units and scaled to the
 * screen. Game end, the main-menu button and OnConnectionLost clear isRunning and destroy the text
 * objects.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class GUIScript : UFEUpdate {

	public GUISkin customSkin;
	/// <summary>
	/// Each entry holds the icons of one input event; OnInput trims the list to at most 12 rows,
	/// and the constructor argument is only the starting capacity.
	/// </summary>
	List<Texture[]> player1ButtonPresses = new List<Texture[]>(12);
	List<Texture[]> player2ButtonPresses = new List<Texture[]>(12);

	/// <summary>
	/// Toggled from the pause menu; when false, OnGUI skips the input history entirely.
	/// </summary>
	bool showInputs = true;

	private CharacterInfo player1;
	private Vector2 player1NameLocation;
	private Vector2 player1AlertLocation;
	private TextAnchor player1Anchor;
	/// <summary>
	/// Life value actually shown on the bar: it starts at the field default of 0, is raised to
	/// currentLifePoints on the first DoFixedUpdate, then drains toward it at 500 points per
	/// second.
	/// </summary>
	private float player1TargetLife;
	/// <summary>
	/// Full-bar value taken from lifePoints when the game begins, used as the divisor in DrawBar.
	/// </summary>
	private float player1TotalLife;
	private GameObject player1AlertGO;
	private GameObject player1NameGO;
	/// <summary>
	/// Rounds won, incremented in OnRoundEnds and drawn as one marker each.
	/// </summary>
	private int player1Rounds;

	private CharacterInfo player2;
	private Vector3 player2NameLocation;
	private Vector3 player2AlertLocation;
	private TextAnchor player2Anchor;
	private float player2TargetLife;
	private float player2TotalLife;
	private GameObject player2AlertGO;
	private GameObject player2NameGO;
	private GameObject infoGO;
	private GameObject timerGO;
	private int player2Rounds;

	private GameObject mainAlertGO;
	private Vector2 mainAlertLocation;

	/// <summary>
	/// Together with showControls and showSpecials, these flags decide which panel OnGUI draws.
	/// </summary>
	private bool showEndMenu = false;
	private bool showControls = false;
	private bool showSpecials = false;

	/// <summary>
	/// Gates OnInput, DoFixedUpdate and the HUD half of OnGUI; set only in OnGameBegins and cleared
	/// on game end, main-menu return and connection loss.
	/// </summary>
	private bool isRunning = false;

	/// <summary>
	/// The events are reached through the UFE type rather than an instance, so every subscription
	/// here must be matched by a removal in OnDestroy or the handlers stay attached after this
	/// object is gone.
	/// </summary>
	void Awake() {
		UFE.OnGameBegin += OnGameBegins;
		UFE.OnGameEnds += OnGameEnds;
		UFE.OnRoundBegins += OnRoundBegins;
		UFE.OnRoundEnds += OnRoundEnds;
		UFE.OnLifePointsChange += OnLifePointsChange;
		UFE.OnNewAlert += OnNewAlert;
		UFE.OnHit += OnHit;
		UFE.OnMove += OnMove;
		UFE.OnTimer += OnTimer;
		UFE.OnInput += OnInput;
	}

	void OnDestroy() {
		UFE.OnGameBegin -= OnGameBegins;
		UFE.OnGameEnds -= OnGameEnds;
		UFE.OnRoundBegins -= OnRoundBegins;
		UFE.OnRoundEnds -= OnRoundEnds;
		UFE.OnLifePointsChange -= OnLifePointsChange;
		UFE.OnNewAlert -= OnNewAlert;
		UFE.OnHit -= OnHit;
		UFE.OnMove -= OnMove;
		UFE.OnTimer -= OnTimer;
		UFE.OnInput -= OnInput;
	}

	/// <summary>
	/// Positions here are viewport fractions (0 to 1) for GUIText objects, so the timer at (.5,
	/// .96) sits top-centre. Round counts and input history are reset so a new game starts clean.
	/// </summary>
	private void OnGameBegins (CharacterInfo player1, CharacterInfo player2, StageOptions stage) {
		this.player1 = player1;
		this.player2 = player2;
		player1TotalLife = player1.lifePoints;
		player2TotalLife = player2.lifePoints;
		mainAlertLocation = new Vector2(.5f, .6f);

		if (UFE.config.roundOptions.hasTimer) {
			Vector2 timerLocation = new Vector2(.5f,.96f);
			timerGO = CreateText(UFE.config.roundOptions.timer.ToString(), UFE.config.guiOptions.timerFont, 1, timerLocation, TextAnchor.UpperCenter);
		}

		isRunning = true;
		player1Rounds = 0;
		player2Rounds = 0;
		player1ButtonPresses.Clear();
		player2ButtonPresses.Clear();
	}


	/// <summary>
	/// Shows whole seconds, e.g. 59.6 becomes "60"; does nothing when the round has no timer.
	/// </summary>
	private void OnTimer(float timer) {
		if (timerGO != null) {
			timerGO.GetComponent<GUIText>().text = Mathf.Round(timer).ToString();
		}
	}

	/// <summary>
	/// Only inputs carrying an activeIcon contribute, and an event with none adds no row, so held
	/// or idle frames don't push entries out. Any player number other than 1 is treated as player
	/// 2.
	/// </summary>
	private void OnInput(InputReferences[] inputReferences, int player) {
		if (!isRunning) {
			return;
		}
		if (inputReferences == null || inputReferences.Length == 0) {
			return;
		}

		List<Texture2D> activeIcons = new List<Texture2D>();
		foreach(InputReferences input in inputReferences) {
			if (input.activeIcon != null) {
				activeIcons.Add(input.activeIcon);
			}
		}

		if (player == 1) {
			if (activeIcons.Count > 0) {
				player1ButtonPresses.Add(activeIcons.ToArray());
			}
			// The new row is added first, so the count reaches 13 and the oldest row is dropped,
			// leaving 12.
			if (player1ButtonPresses.Count >= 13) {
				player1ButtonPresses.RemoveAt(0);
			}
		}else{
			if (activeIcons.Count > 0) {
				player2ButtonPresses.Add(activeIcons.ToArray());
			}
			if (player2ButtonPresses.Count >= 13) {
				player2ButtonPresses.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Hands the screen over to the end menu and stops HUD drawing; alert objects are left alone.
	/// </summary>
	private void OnGameEnds(CharacterInfo winner, CharacterInfo loser) { 
		showEndMenu = true;
		isRunning = false;
		Destroy(player1NameGO);
		Destroy(player2NameGO);
		Destroy(infoGO);
		Destroy(timerGO);
	}
	
	/// <summary>
	/// Alerts and input history are cleared at each round start so nothing carries over between
	/// rounds.
	/// </summary>
	private void OnRoundBegins(int round) { 
		if (player1AlertGO != null) {
			Destroy(player1AlertGO);
		}
		if (player2AlertGO != null) {
			Destroy(player2AlertGO);
		}
		player1ButtonPresses.Clear();
		player2ButtonPresses.Clear();
	}
	
	/// <summary>
	/// Compares by reference; any winner that is not the stored player1, including null, credits
	/// player 2.
	/// </summary>
	private void OnRoundEnds(CharacterInfo winner, CharacterInfo loser) {
		if (winner == player1) {
			player1Rounds++;
		}else{
			player2Rounds++;
		}
	}
	
	private void OnMove(MoveInfo move, CharacterInfo player) {
	}

	private void OnNewAlert(string alertMsg, CharacterInfo player) {
	}

	private void OnLifePointsChange(float newLife, CharacterInfo player) {
	}

	private void OnHit(HitBox strokeHitBox, MoveInfo move, CharacterInfo hitter) {
	}

	/// <summary>
	/// Runs on the fixed step, so the drain rate uses fixedDeltaTime: at 0.02 s each step removes
	/// 10 points, and a drop from 1000 to 900 takes 10 steps (0.2 s).
	/// </summary>
	public override void DoFixedUpdate() {
		if (!isRunning) {
			return;
		}
		// Alerts glide toward their target positions by lerping 15 × fixedDeltaTime of the
		// remaining distance each step.
		if (player1AlertGO != null) {
			GOTween(player1AlertGO, player1AlertLocation, 15f);
		}
		if (player2AlertGO != null) {
			GOTween(player2AlertGO, player2AlertLocation, 15f);
		}
		// The subtraction can overshoot below the current life; the next check raises it back, so
		// the shown value never ends below the real one.
		if (player1TargetLife > UFE.config.player1Character.currentLifePoints) {
			player1TargetLife -= 500 * Time.fixedDeltaTime;
		}
		if (player1TargetLife < UFE.config.player1Character.currentLifePoints) {
			player1TargetLife = UFE.config.player1Character.currentLifePoints;
		}
		if (player2TargetLife > UFE.config.player2Character.currentLifePoints) {
			player2TargetLife -= 500 * Time.fixedDeltaTime;
		}
		if (player2TargetLife < UFE.config.player2Character.currentLifePoints) {
			player2TargetLife = UFE.config.player2Character.currentLifePoints;
		}

		AbstractInputController controller1 = UFE.GetPlayer1Controller();
		AbstractInputController controller2 = UFE.GetPlayer2Controller();
		// Start from either ready controller flips the pause state.
		if ((controller1  != null && controller1.isReady && controller1.GetButtonDown(ButtonPress.Start))||
		    (controller2  != null && controller2.isReady && controller2.GetButtonDown(ButtonPress.Start))) {
			UFE.PauseGame(!UFE.isPaused());
		}
	}

	/// <summary>
	/// The first two panels are exclusive: the controls/specials panel wins when showControls is
	/// set and the game is paused, otherwise the options panel shows while paused and no end menu
	/// is up. The end menu is drawn independently, and the HUD follows.
	/// </summary>
	void OnGUI() {
		// The label font size is written on the shared skin every pass, smaller for the longer
		// specials list.
		GUI.skin = customSkin;
		if (showSpecials) {
			GUI.skin.label.fontSize = 14;
		}else {
			GUI.skin.label.fontSize = 20;
		}
		if (showControls && UFE.isPaused()) {
			// A 500x400 box centred on the screen; the inner group leaves a 15-pixel left margin.
			GUI.BeginGroup(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 200, 500, 400));
			GUI.Box(new Rect(0,0,500,400),"Options");
			GUI.BeginGroup(new Rect(15,0,480,400));
			
			// Reserves 25 pixels so the layout starts below the box title.
			GUILayoutUtility.GetRect(1,25, GUILayout.Width(470));
			if (showSpecials) {
				GUILayout.Label ("Fireball - Down, Forward, Punch (any)");
				GUILayout.Label ("Dragon Punch - Forward, Down, Forward, Punch (any)");
				GUILayout.Label ("Super Fireball - Down, Forward, Down, Forward, Light Punch");
				GUILayout.Label ("Super Dragon Punch - Down, Forward, Down, Forward, Medium Punch");
				GUILayout.Label ("Custom Combo 1:");
				GUILayout.Label ("Light Punch, Light Kick, Medium Kick, Heavy Kick");
				GUILayout.Label ("Custom Combo 2:");
				GUILayout.Label ("Light Punch, Heavy Dragon Punch");
				GUILayout.Label ("Custom Combo 3:");
				GUILayout.Label ("Crouching Light Punch, Crouching Light Kick, Crouching Medium Punch,");
				GUILayout.Label ("Crouching Medium Kick, Crouching Heavy Kick");
				GUILayout.Label ("Custom Combo 4:");
				GUILayout.Label ("Crouching Medium Kick, Crouching Heavy Punch, Jump, Medium Kick,");
				GUILayout.Label ("Medium Punch, (land) Crouching Heavy Punch, Super Fireball");
			}else{
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Player 1");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Player 2");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Controls - W A S D");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Controls - Arrow Keys");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Light Punch - T");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Light Punch - Insert");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Light Kick - G");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Light Kick - Delete");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Medium Punch - Y");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Medium Punch - Home");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Medium Kick - H");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Medium Kick - End");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Heavy Punch - U");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Heavy Punch - Page Up");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label ("Heavy Kick - J");
				GUILayout.FlexibleSpace();
				GUILayout.Label ("Heavy Kick - Page Down");
				GUILayout.EndHorizontal();
			}
			GUILayoutUtility.GetRect(1,5);
			
			GUILayout.BeginHorizontal();
			if (showSpecials) {
				// The button swaps between the specials list and the key list; Back only clears
				// showControls, returning to the options panel.
				if(GUILayout.Button("Controls")) {
					showSpecials = false;
				}
			}else{
				if(GUILayout.Button("Specials")) {
					showSpecials = true;
				}
			}
			
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Back")) {
				showControls = false;
			}
			GUILayout.EndHorizontal();
			GUI.EndGroup();
			GUI.EndGroup();
		}else if (!showEndMenu && UFE.isPaused()) {
			// The options box is centred horizontally but offset 30 pixels below centre vertically
			// (130 above, 190 below).
			GUI.BeginGroup(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 130, 400, 320));
			GUI.Box(new Rect(0,0,400,320),"Options");
			GUI.BeginGroup(new Rect(15,0,380,320));
			
			GUILayoutUtility.GetRect(1,40);
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Sound FX", GUILayout.Width(240));
			if (UFE.GetSoundFX()) {
				if(GUILayout.Button("On", GUILayout.Width(120))) {
					UFE.SetSoundFX(false);
				}
			}else{
				if(GUILayout.Button("Off", GUILayout.Width(120))) {
					UFE.SetSoundFX(true);
				}
			}
			GUILayout.EndHorizontal();
						
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Music", GUILayout.Width(240));
			if (UFE.GetMusic()) {
				if(GUILayout.Button("On", GUILayout.Width(120))) {
					UFE.SetMusic(false);
        }
			}else{
				if(GUILayout.Button("Off", GUILayout.Width(120))) {
					UFE.SetMusic(true);
				}
			}
			GUILayout.EndHorizontal();
			
			// Greys out the volume slider while music is off; restored right after so later
			// controls stay usable.
			if (!UFE.GetMusic()) {
				GUI.enabled = false;
			}
			
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Music Volume", GUILayout.Width(240));
			// SetVolume is called on every GUI pass with the slider's value, whether or not it
			// moved.
			UFE.SetVolume(GUILayout.HorizontalSlider(UFE.GetVolume(), 0, 1, GUILayout.Width(120)));
			GUILayout.EndHorizontal();
			
			GUI.enabled = true;
			
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Show Inputs", GUILayout.Width(240));
			if (showInputs) {
				if(GUILayout.Button("Yes", GUILayout.Width(120))) {
					showInputs = false;
				}
			}else{
				if(GUILayout.Button("No", GUILayout.Width(120))) {
					showInputs = true;
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Player 1 Controller", GUILayout.Width(240));
			if (UFE.GetCPU(1)) {
				if(GUILayout.Button("CPU", GUILayout.Width(120))) {
					UFE.SetCPU(1, false);
				}
			}else{
				if(GUILayout.Button("Human", GUILayout.Width(120))) {
					UFE.SetCPU(1, true);
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Player 2 Controller", GUILayout.Width(240));
			if (UFE.GetCPU(2)) {
				if(GUILayout.Button("CPU", GUILayout.Width(120))) {
					UFE.SetCPU(2, false);
				}
			}else{
				if(GUILayout.Button("Human", GUILayout.Width(120))) {
					UFE.SetCPU(2, true);
				}
			}
			GUILayout.EndHorizontal();
						
			GUILayout.BeginHorizontal();
			GUILayout.Label ("Debug Info", GUILayout.Width(240));
			if (UFE.config.debugMode) {
				if(GUILayout.Button("On", GUILayout.Width(120))) {
					UFE.SetDebugMode(false);
				}
			}else{
				if(GUILayout.Button("Off", GUILayout.Width(120))) {
					UFE.SetDebugMode(true);
				}
			}
			GUILayout.EndHorizontal();

			GUILayoutUtility.GetRect(1,5);
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Special Moves", GUILayout.Width(180))) {
				showSpecials = true;
				showControls = true;
			}
			GUILayout.FlexibleSpace();
			// The cInput remapping screen is reached by reflection: the cGUI type is found by name
			// and its public static parameterless ToggleGUI is invoked with a null target because
			// it is static.
			if (UFE.isCInputInstalled && UFE.config.inputOptions.inputManagerType == InputManagerType.cInput) {
				if (GUILayout.Button("Change Controls", GUILayout.Width(180))) {
					Type cGUIClass = UFE.SearchClass("cGUI");
					MethodInfo method = cGUIClass.GetMethod("ToggleGUI", BindingFlags.Public|BindingFlags.Static|BindingFlags.FlattenHierarchy, null, Type.EmptyTypes, null);
					method.Invoke(null, null);
				}
			}else{
				if (GUILayout.Button("Controls", GUILayout.Width(180))) {
					showControls = true;
				}
			}

			GUILayout.EndHorizontal();
			GUILayoutUtility.GetRect(1,20);
			
			GUILayout.BeginHorizontal();
			// Tears the match down from the pause menu: starts the intro, destroys HUD text,
			// clears history, stops HUD updates, unpauses and ends the game.
			if (GUILayout.Button("Back to Main Menu", GUILayout.Width(200))) {
				UFE.StartIntro(2);
				showEndMenu = false;
				Destroy(player1NameGO);
				Destroy(player2NameGO);
				Destroy(infoGO);
				Destroy(timerGO);
				player1ButtonPresses.Clear();
				player2ButtonPresses.Clear();
				isRunning = false;
				UFE.PauseGame(false);
				UFE.EndGame();
			}
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Close", GUILayout.Width(160))) {
				// Closing only unpauses; the options panel vanishes because it is drawn only while
				// paused.
				UFE.PauseGame(false);
			}
			GUILayout.EndHorizontal();
			GUI.EndGroup();
			GUI.EndGroup();
		}
		
		if (showEndMenu) {
			// The group is 130 high but its box only 100, so the last button extends below the
			// box.
			GUI.BeginGroup(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 20, 200, 130));
			GUI.Box(new Rect(0,0,200,100),"");
			GUILayoutUtility.GetRect(1,10);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Stage Select", GUILayout.Width(200))) {
				UFE.StartStageSelect(2);
				showEndMenu = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayoutUtility.GetRect(1,10);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Character Select", GUILayout.Width(200))) {
				UFE.StartCharacterSelect(2);
				showEndMenu = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayoutUtility.GetRect(1,10);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Main Menu", GUILayout.Width(200))) {
				UFE.StartIntro(2);
				showEndMenu = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUI.EndGroup();
		}
		
		// Everything below is HUD and is skipped before a game starts or after it stops.
		if (!isRunning || UFE.config.player1Character == null) {
			return;
		}

		// Draw Player 1 Round markers
		for (int i = 0; i < player1Rounds; i++) {
			Texture2D tex = UFE.config.guiOptions.roundWonMarker;
			if (tex != null) {
				// Player 1 markers grow leftward from x=520 and player 2 markers rightward from
				// 700, in 1280x720 units; with a 30-pixel marker, player 1's second marker sits at
				// x=490.
				Rect pos = new Rect(520 - tex.width * i, 50, tex.width, tex.height);
				GUI.DrawTexture(SetResolution(pos), tex);
			}
		}
		
		// Draw Player 2 Round markers
		for (int i = 0; i < player2Rounds; i++) {
			Texture2D tex = UFE.config.guiOptions.roundWonMarker;
			if (tex != null) {
				Rect pos = new Rect(700 + tex.width * i, 50, tex.width, tex.height);
				GUI.DrawTexture(SetResolution(pos), tex);
			}
		}
		
		if (showInputs) {
			if (player1ButtonPresses.Count > 0) {
				for (int i = 0; i < player1ButtonPresses.Count; i++) {
					int column = 0;

					foreach(Texture tex in player1ButtonPresses[i]) {
						// Row i sits at y = 120 + height × i, with icons placed left to right from
						// x=10.
						Rect pos = new Rect(10 + (tex.width * column), 120 + (tex.height * i), tex.width, tex.height);
						GUI.DrawTexture(SetResolution(pos), tex);
						column++;
					}
				}
			}
			
			if (player2ButtonPresses.Count > 0) {
				for (int i = 0; i < player2ButtonPresses.Count; i++) {
					// Column starts at 1 so the first icon's right edge lands at x=1270, and
					// further icons in the row extend leftward toward the centre.
					int column = 1;
					foreach(Texture tex in player2ButtonPresses[i]) {
						Rect pos = new Rect(1270 - (tex.width * column), 120 + (tex.height * i), tex.width, tex.height);
						GUI.DrawTexture(SetResolution(pos), tex);
						column++;
					}
				}
			}
		}

		// Life bars use the smoothed target values and are anchored to the top; gauges below use
		// the raw gauge points and are anchored to the bottom.
		DrawBar(UFE.config.guiOptions.lifeBarOptions1, Side.Left, player1TargetLife, player1TotalLife, true);
		DrawBar(UFE.config.guiOptions.lifeBarOptions2, Side.Right, player2TargetLife, player2TotalLife, true);

		if (!UFE.config.guiOptions.hasGauge) {
			return;
		}
		if (UFE.config.guiOptions.gaugeBarOptions1.backgroundImage != null) {
			DrawBar(UFE.config.guiOptions.gaugeBarOptions1, Side.Left, UFE.config.player1Character.currentGaugePoints, UFE.config.player1Character.maxGaugePoints, false);
		}
		if (UFE.config.guiOptions.gaugeBarOptions2.backgroundImage != null) {
			DrawBar(UFE.config.guiOptions.gaugeBarOptions2, Side.Right, UFE.config.player2Character.currentGaugePoints, UFE.config.player2Character.maxGaugePoints, false);
		}
	}
	
	private void GOTween(GameObject gameObject, Vector3 destination, float speed) {
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, destination, Time.fixedDeltaTime * speed);
	}
	
	/// <summary>
	/// The fill is a clipped group whose width is the value ratio times the fill width; e.g. 600 of
	/// 1000 on a 400-wide fill gives filled 240 and nonFilled 160. The left bar shifts its group
	/// right by nonFilled and draws the image at -nonFilled, so it empties from the outer left
	/// edge, while the right bar keeps the group at fillRect.x and so empties from its outer right
	/// edge.
	/// </summary>
	private void DrawBar(GUIBarOptions guiBar, Side side, float currentValue, float totalValue, bool topGUI) {
		
		Rect backgroundRect = SetResolution(guiBar.backgroundRect);
		Rect fillRect = SetResolution(guiBar.fillRect);
		Rect filledRectPos;
		
		float filled = (currentValue / totalValue) * fillRect.width;
		float nonFilled = fillRect.width - filled;
		
		if (side == Side.Right) {
			// Mirrors the configured x from the right edge: on a 1280-wide screen a 400-wide
			// background at x=20 lands at x=860.
			backgroundRect.x = (Screen.width - backgroundRect.width) - backgroundRect.x;
			if (topGUI) {
				filledRectPos = new Rect(fillRect.x, fillRect.y, filled, fillRect.height);
			}else{
				// For bottom bars, the fill y is measured from the background's bottom edge
				// instead of its top.
				filledRectPos = new Rect(fillRect.x, backgroundRect.height - fillRect.height - fillRect.y, filled, fillRect.height);
			}
		}else{
			float fillPos = fillRect.x + (fillRect.width - filled);
			if (topGUI) {
				filledRectPos = new Rect(fillPos, fillRect.y, (currentValue / totalValue) * fillRect.width, fillRect.height);
			}else{
				filledRectPos = new Rect(fillPos, backgroundRect.height - fillRect.height - fillRect.y, (currentValue / totalValue) * fillRect.width, fillRect.height);
			}
		}
		
		if (!topGUI) {
			// Bottom bars measure their configured y from the screen bottom, e.g. height 40 at
			// y=10 on a 720-high screen goes to 670.
			backgroundRect.y = (Screen.height - backgroundRect.height) - backgroundRect.y;
		}

		if (side == Side.Left) {
			GUI.DrawTexture(backgroundRect, guiBar.backgroundImage);
		}else{
			// A negative width with x moved to the right edge draws the background flipped
			// horizontally for the right-hand player.
			GUI.DrawTexture(new Rect(backgroundRect.x+backgroundRect.width, backgroundRect.y, -backgroundRect.width, backgroundRect.height), guiBar.backgroundImage);
		}
		
		// Fill coordinates are relative to the background group, so fillRect positions are offsets
		// inside the bar's background.
		GUI.BeginGroup(backgroundRect);
		GUI.BeginGroup(filledRectPos);
		if (side == Side.Right) {
			GUI.DrawTexture(new Rect(0, 0, fillRect.width, fillRect.height), guiBar.fillImage, ScaleMode.ScaleAndCrop);
		}else{
			GUI.DrawTexture(new Rect(-nonFilled, 0, fillRect.width, fillRect.height), guiBar.fillImage, ScaleMode.ScaleAndCrop);
		}
		GUI.EndGroup();
		GUI.EndGroup();
	}

	/// <summary>
	/// Converts a rect designed for 1280x720 to the current screen, scaling x and y separately; at
	/// 1920x1080 both factors are 1.5, so (520, 50) becomes (780, 75).
	/// </summary>
	private Rect SetResolution (Rect rect) {
		rect.x *= (float)Screen.width / 1280;
		rect.y *= (float)Screen.height / 720;
		rect.width *= (float)Screen.width / 1280;
		rect.height *= (float)Screen.height / 720;
		return rect;
	}

	/// <summary>
	/// Replaces any existing alert with a new one in the alert font and, when killTime is positive,
	/// schedules its destruction after that many seconds. The parameter is a local copy, so callers
	/// must store the returned object in their own field.
	/// </summary>
	private GameObject CreateAlert(GameObject alertGO, string msg, float killTime, Vector3 newPosition, TextAnchor anchor) {
		if (alertGO != null) {
			Destroy(alertGO);
		}
		alertGO = CreateText(msg, UFE.config.guiOptions.alertFont, 1, newPosition, anchor);
		if (killTime > 0) {
			Destroy(alertGO, killTime);
		}
		return alertGO;
	}

	/// <summary>
	/// Instantiates the font prefab at a viewport position, sets anchor, centre alignment and text,
	/// then multiplies its scale by size (1 keeps the prefab's scale).
	/// </summary>
	private GameObject CreateText(string txt, FontId fontId, float size, Vector3 newPosition, TextAnchor newAnchor) { 
		FontOptions font = UFE.GetFont(fontId);
		
		if (font.fontPrefab == null) {
			Debug.LogError("Font prefab not found! Make sure you have all font prefabs set in the Global Editor");
		}
		GameObject newTextGO = (GameObject)Instantiate(font.fontPrefab, newPosition, Quaternion.identity);
		newTextGO.GetComponent<GUIText>().anchor = newAnchor;
		newTextGO.GetComponent<GUIText>().alignment = TextAlignment.Center;
		newTextGO.GetComponent<GUIText>().text = txt;
		newTextGO.transform.localScale *= size;
		return newTextGO;
	}

	/// <summary>
	/// Tears down like OnGameEnds but without showing the end menu.
	/// </summary>
	public void OnConnectionLost() {
		showEndMenu = false;
		isRunning = false;
		Destroy(player1NameGO);
		Destroy(player2NameGO);
		Destroy(infoGO);
		Destroy(timerGO);
	}
}
