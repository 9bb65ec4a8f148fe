/*
 * Drives the fight screen: it listens to UFE round, game, alert and timer events, updates the
 * name, life-bar and timer widgets, tallies rounds won on GameManager with star icons, and shows
 * the pause, completion and failure dialogs. Dialog, alert and portrait references are written
 * into UFE.config in Start and OnDestroy, and the handlers read them back from there. Two
 * GameManager flags, isRoundEnds and isGameEnds, keep repeated events from counting twice; round
 * start, restart and nextLevel clear them. Restart and next level reload the current scene, and
 * the control buttons swap the touch pad between the four-button and six-button prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameplay : MonoBehaviour
{
    public Text player1Name;
    public Text player1NameShadow;
    public Text player2Name;
    public Text player2NameShadow;
    public Image player1LifeBar;
    public Image player2LifeBar;
    public Text Timer;
    public Text Alert;
    public GameObject pauseDialog;
    public GameObject completionDialog;
    public GameObject failureDialog;
    public GameObject nextBtn;
    public GameObject P1Image;
    public GameObject P2Image;
    public SelectionScene selectionScript;
    /// <summary>
    /// These local counters are zeroed only in nextLevel; the round tallies that are read and shown
    /// are the ones on GameManager.
    /// </summary>
    int player1Rounds=0;
    int player2Rounds = 0;
    GameObject controls;
    public GameObject SixBtnsInput;
    public GameObject FourBtnsInput;
    void Awake()
    {
        // The static UFE events outlive this instance, so OnDestroy removes these handlers again.
        UFE.OnGameEnds += OnGameEnds;
        UFE.OnRoundBegins += OnRoundBegins;
        UFE.OnRoundEnds += OnRoundEnds;
        UFE.OnNewAlert += OnNewAlert;
        UFE.OnTimer += OnTimer;
    }
    void Start()
    {
        // Publishes this scene's dialogs, alert text and portraits through UFE.config; OnNewAlert,
        // OnRoundBegins and showCompletion later take them from there instead of from these
        // fields.
        UFE.config.comletionDialog = completionDialog;
        UFE.config.failureDialog = failureDialog;
        UFE.config.AlertText = Alert;
        UFE.config.p1Image = P1Image;
        UFE.config.p2Image = P2Image;
        // A currentLevel above zero, raised by OnGameEnds, hides the arcade and VS panels and
        // starts the fight straight away through the selection script.
        if (GameManager.Instance.currentLevel > 0)
        {
            selectionScript.ArcadePanel.SetActive(false);
            selectionScript.VSPanel.SetActive(false);
            selectionScript.gameplay.SetActive(true);
            print("Calling start buttonn pressed");
            selectionScript.startBtnPressed();
        }
        // Only player 1 is picked here, by indexing the character list with selectedPlayer; player
        // 2 is read as already present in the config.
        UFE.config.player1Character = UFE.config.characters[GameManager.Instance.selectedPlayer];
        player1Name.text = UFE.config.player1Character.characterName;
        player2Name.text = UFE.config.player2Character.characterName;
        player1NameShadow.text = UFE.config.player1Character.characterName;
        player2NameShadow.text = UFE.config.player2Character.characterName;
        Timer.text = UFE.config.roundOptions.timer.ToString();
        player1LifeBar.fillAmount = (UFE.config.player1Character.currentLifePoints / UFE.config.player1Character.lifePoints);
        player2LifeBar.fillAmount = (UFE.config.player2Character.currentLifePoints / UFE.config.player2Character.lifePoints);

      // This is a reference comparison with the six-button prefab. For selectedPlayer 4 or 6, two
      // buttons of the live pad are hidden: children 2 and 5 of the pad's group at child index 5.
      if(UFE.config.inputOptions.controlFreakPrefab ==SixBtnsInput)
        {
            if (GameManager.Instance.selectedPlayer == 4 || GameManager.Instance.selectedPlayer == 6)
            {
                UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).transform.GetChild(2).gameObject.SetActive(false);
                UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).transform.GetChild(5).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Each call destroys the pad held in UFE.controlFreakPrefab and instantiates a new one.
    /// </summary>
    public void SixBtns()
    {
        UFE.config.inputOptions.controlFreakPrefab = SixBtnsInput;
        Destroy(UFE.controlFreakPrefab);
        UFE.controlFreakPrefab = (GameObject)Instantiate(UFE.config.inputOptions.controlFreakPrefab);
    }
    /// <summary>
    /// Works like SixBtns but with the four-button prefab, and always rebuilds the pad, unlike
    /// select4BtnControl, which rebuilds only when the choice changes.
    /// </summary>
    public void FourBtns()
    {
        UFE.config.inputOptions.controlFreakPrefab = FourBtnsInput;
        Destroy(UFE.controlFreakPrefab);
        UFE.controlFreakPrefab = (GameObject)Instantiate(UFE.config.inputOptions.controlFreakPrefab);
    }
    void OnRoundBegins(int round)
    {
        // Clears the round-end guard so that OnRoundEnds can count the round that is starting.
        GameManager.Instance.isRoundEnds = false;

        // The portrait references are re-read from UFE.config, where Start or an earlier
        // instance's OnDestroy stored them.
        P1Image = UFE.config.p1Image;
        P2Image = UFE.config.p2Image;
        // Character indexes are zero-based and the thumbnail names are one-based: selectedPlayer 0
        // loads "GPCharacterThumnails/1_L", and selectedEnemy 3 loads "GPCharacterThumnails/4_R".
        P1Image.GetComponent<Image>().sprite = Resources.Load<Sprite>("GPCharacterThumnails/" + (GameManager.Instance.selectedPlayer + 1) + "_L");
        P2Image.GetComponent<Image>().sprite = Resources.Load<Sprite>("GPCharacterThumnails/" + (GameManager.Instance.selectedEnemy + 1)+"_R");
        print("GPCharacterThumnails/" + (GameManager.Instance.selectedPlayer + 1) + "_L");
        print("GPCharacterThumnails/" + (GameManager.Instance.selectedEnemy + 1) + "_R");
    }
    void Update()
    {
        // Refreshed every frame, so the bars follow damage without needing an event; each fill is
        // current life over maximum life.
        player1LifeBar.fillAmount = (UFE.config.player1Character.currentLifePoints / UFE.config.player1Character.lifePoints);
        player2LifeBar.fillAmount = (UFE.config.player2Character.currentLifePoints / UFE.config.player2Character.lifePoints);
    }
    void OnTimer(float timer)
    {
        // Rounds to the nearest whole second, so a timer of 42.6 shows as 43.
        if (Timer != null)
        {
            Timer.text = Mathf.Round(timer).ToString();
        }
    }
    bool isAlertCalled = false;
    void hideAlert()
    {
        Alert.text = string.Empty;
        isAlertCalled = false;
    }
    void OnNewAlert(string alertMsg, CharacterInfo player)
    {
        // The alert Text is taken from UFE.config on every alert, and its contents are replaced by
        // the new message.
        Alert = UFE.config.AlertText;
        if (Alert.text != null)
        {
            Alert.text = alertMsg;

        }
    }
    GameObject CreateAlert(GameObject alertGO, string msg, float killTime, Vector3 newPosition, TextAnchor anchor)
    {

        if (alertGO != null)
        {
            Destroy(alertGO);
        }

        if (killTime > 0)
        {
            Destroy(alertGO, killTime);
        }
        return alertGO;
    }
    public void Pause()
    {
        print("Ad3 Pause");
        // Flips the stored "Value": 1 becomes 2, and anything else, including 0 when the key is
        // missing, becomes 1. The completion and failure paths flip it the same way.
        if (PlayerPrefs.GetInt("Value", 0) == 1)
        {
            PlayerPrefs.SetInt("Value", 2);
        }
        else
        {
            PlayerPrefs.SetInt("Value", 1);
        }
        
        pauseDialog.SetActive(true);
        // Hides the pad's groups at child indexes 1 and 5 while the dialog is open; Resume shows
        // them again.
        UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
        UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);
        // The pause portraits use one-based resource names, so selectedPlayer 0 loads sprite "1".
        pauseDialog.transform.Find("P1").GetComponent<Image>().sprite = Resources.Load<Sprite>((GameManager.Instance.selectedPlayer + 1) + "");
        pauseDialog.transform.Find("P2").GetComponent<Image>().sprite = Resources.Load<Sprite>((GameManager.Instance.selectedEnemy + 1) + "");
        pauseDialog.transform.Find("P1").GetComponent<Image>().SetNativeSize();
        pauseDialog.transform.Find("P2").GetComponent<Image>().SetNativeSize();
        // Stops time-scaled updates until Resume, home, restart or showCompletion's dialogs lead
        // to a call that sets it back to 1.
        Time.timeScale = 0;
    }

    public void Resume()
    {

        pauseDialog.SetActive(false);
        UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
        UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(true);
        Time.timeScale = 1;
    }
    void OnRoundEnds(CharacterInfo winner,CharacterInfo loser)
    {
        // Rounds are tallied only in VS and Arcade modes.
        if (GameManager.Instance.gamemode == GameMode.VSMode || GameManager.Instance.gamemode == GameMode.Arcade)
        {

            // isRoundEnds stops a repeated round-end event from counting the same round twice;
            // each round's begin clears it.
            if (!GameManager.Instance.isRoundEnds)
            {
                GameManager.Instance.isRoundEnds = true;
                // Any winner other than player 1's character, including none, is counted as a
                // round for player 2.
                if (winner == UFE.config.player1Character)
                {
                    print("Player 1 wins " + UFE.GetPlayer1ControlsScript().opControlsScript.roundsWon);
                     GameManager.Instance.player1Rounds++;
                    // Re-activates every star up to the new tally; with player1Rounds at 2,
                    // children 0 and 1 of P1Stars are shown.
                    for (int i = 0; i < GameManager.Instance.player1Rounds; i++)
                    {
                        GameObject.Find("P1Stars").transform.GetChild(i).gameObject.SetActive(true);
                    }

                }
                else
                {
                    GameManager.Instance.player2Rounds++;
                    print("Player 2 wins");
                    for (int i = 0; i < GameManager.Instance.player2Rounds; i++)
                    {
                        GameObject.Find("P2Stars").transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ends the UFE game, restores normal time, resets GameManager, then loads the scene at build
    /// index 1.
    /// </summary>
    public void home()
    {
        UFE.EndGame();      
        Time.timeScale = 1;
        GameManager.Instance.reset();
        Application.LoadLevel(1);
    }
    public void restart()
    {
        // Time is restored first because restart can be reached from the pause dialog while
        // timeScale is 0.
        Time.timeScale = 1;
        UFE.EndGame();
        failureDialog.SetActive(false);
        completionDialog.SetActive(false);
        GameManager.Instance.isRoundEnds = false;
        // isReplay is set for the reloaded scene, and the round tallies are zeroed so the stars
        // start empty.
        GameManager.Instance.isReplay = true;
        GameManager.Instance.player1Rounds = 0;
        GameManager.Instance.player2Rounds = 0;
        
        // Cancels the increments made in OnGameEnds so the replay runs the same stage against the
        // same opponent; a restart from the pause dialog has none to cancel.
        if(GameManager.Instance.isGameEnds && GameManager.Instance.currentLevel>0)
        {
            // For example, a finished stage at currentLevel 2 was moved to 3 by OnGameEnds; this
            // puts it back to 2 and moves selectedEnemy back by one as well.
            GameManager.Instance.currentLevel--;
            GameManager.Instance.selectedEnemy--;
        }
        GameManager.Instance.isGameEnds = false;
        Application.LoadLevel(Application.loadedLevel);
        

    }
    /// <summary>
    /// Reloads the same scene and keeps the currentLevel and selectedEnemy that OnGameEnds
    /// advanced, so the reloaded Start takes the currentLevel above zero branch and fights the next
    /// opponent.
    /// </summary>
    public void nextLevel()
    {
        player1Rounds = 0;
        player2Rounds = 0;
        GameManager.Instance.player1Rounds = 0;
        GameManager.Instance.player2Rounds = 0;
        completionDialog.SetActive(false);
        GameManager.Instance.isGameEnds = false;
        GameManager.Instance.isRoundEnds = false;
        Application.LoadLevel(Application.loadedLevel);
       
    }


    void OnGameEnds(CharacterInfo winner, CharacterInfo loser)
    {
        // The isGameEnds guard lets only the first game-end event through until restart or
        // nextLevel clears it. Both counters advance whoever won.
        if (!GameManager.Instance.isGameEnds)
        {
            GameManager.Instance.isGameEnds = true;
            print("Game ends counter");
            GameManager.Instance.currentLevel++;
            GameManager.Instance.selectedEnemy++;
            showCompletion(winner, loser);
        }
    }
    void showCompletion(CharacterInfo winner, CharacterInfo loser)
    {
        // The dialogs are taken from UFE.config, and the touch pad is destroyed so it no longer
        // shows over the result dialog.
        completionDialog = UFE.config.comletionDialog;
        failureDialog = UFE.config.failureDialog;
        Destroy(UFE.controlFreakPrefab);
        
        if (winner == UFE.config.player1Character)
        {
            print("Player1 wins");

            // Counts player 1 wins across sessions; the count starts from 0 when the key is
            // missing.
            PlayerPrefs.SetInt("PlayingCounter", PlayerPrefs.GetInt("PlayingCounter") + 1);
            completionDialog.SetActive(true);
            completionDialog.transform.Find("P1").GetComponent<Image>().sprite = Resources.Load<Sprite>((GameManager.Instance.selectedPlayer + 1) + "");
            // There is no +1 here because OnGameEnds has already incremented selectedEnemy: enemy
            // index 2 becomes 3, which matches the one-based name "lose/3".
            completionDialog.transform.Find("P2").GetComponent<Image>().sprite = Resources.Load<Sprite>("lose/" +  GameManager.Instance.selectedEnemy + "");
            completionDialog.transform.Find("P1").GetComponent<Image>().SetNativeSize();
            completionDialog.transform.Find("P2").GetComponent<Image>().SetNativeSize();
            
            // The last round is counted here unless OnRoundEnds already counted it.
            if (!GameManager.Instance.isRoundEnds)
                GameManager.Instance.player1Rounds++;
            for (int i = 0; i < GameManager.Instance.player1Rounds; i++)
            {
                GameObject.Find("P1Stars").transform.GetChild(i).gameObject.SetActive(true);
            }
            // currentLevel already includes OnGameEnds' increment, so the next button is hidden
            // once it reaches 8, and always in VS mode.
            if (GameManager.Instance.currentLevel == 8 || GameManager.Instance.gamemode == GameMode.VSMode)
            {
                nextBtn.SetActive(false);
            }
            print("Ad4 Success");
            if (PlayerPrefs.GetInt("Value", 0) == 1)
            {
                PlayerPrefs.SetInt("Value", 2);
            }
            else
            {
                PlayerPrefs.SetInt("Value", 1);
            }
        }
        else
        {
            print("Player wins name " + UFE.config.player2Character.name);
            
            // Same rule as the player 1 branch: the final round is added only if OnRoundEnds has
            // not counted it.
            if (!GameManager.Instance.isRoundEnds)
                GameManager.Instance.player2Rounds++;
            for (int i = 0; i < GameManager.Instance.player2Rounds; i++)
            {
                GameObject.Find("P2Stars").transform.GetChild(i).gameObject.SetActive(true);
            }
            // The player portrait adds 1 to its zero-based index, while selectedEnemy, already
            // incremented in OnGameEnds, is used as it stands.
            failureDialog.transform.Find("P1").GetComponent<Image>().sprite = Resources.Load<Sprite>("lose/"+ (GameManager.Instance.selectedPlayer + 1) + "");
            failureDialog.transform.Find("P2").GetComponent<Image>().sprite = Resources.Load<Sprite>((GameManager.Instance.selectedEnemy) + "");
            
            failureDialog.transform.Find("P1").GetComponent<Image>().SetNativeSize();
            failureDialog.transform.Find("P2").GetComponent<Image>().SetNativeSize();
            failureDialog.SetActive(true);
            print("Ad5 Failed");
            if (PlayerPrefs.GetInt("Value", 0) == 1)
            {
                PlayerPrefs.SetInt("Value", 2);
            }
            else
            {
                PlayerPrefs.SetInt("Value", 1);
            }
        }
    }

    void OnDestroy()
    {
        // Hands this scene's references back to UFE.config and zeroes currentRound before the
        // event handlers are removed.
        UFE.config.comletionDialog = completionDialog;
        UFE.config.failureDialog = failureDialog;
        UFE.config.AlertText = Alert;
        UFE.config.p1Image = P1Image;
        UFE.config.p2Image = P2Image;
        UFE.config.currentRound = 0;
        UFE.OnGameEnds -= OnGameEnds;
        UFE.OnRoundBegins -= OnRoundBegins;
        UFE.OnRoundEnds -= OnRoundEnds;
        UFE.OnNewAlert -= OnNewAlert;
        UFE.OnTimer -= OnTimer;
    }
	public void select4BtnControl()
	{
		// Both selector sprites are swapped on every press, even when the four-button pad is
		// already active.
		GameObject.Find ("Select4Btns").GetComponent<Image> ().sprite = Resources.Load<Sprite>("select_button");
		GameObject.Find ("Select6Btns").GetComponent<Image> ().sprite = Resources.Load<Sprite>("unselect_button");
		// A new pad replaces the old one only when the choice changes.
		if (UFE.config.inputOptions.controlFreakPrefab != FourBtnsInput) {
			UFE.config.inputOptions.controlFreakPrefab = FourBtnsInput;
			Destroy (UFE.controlFreakPrefab);
			UFE.controlFreakPrefab = (GameObject)Instantiate (UFE.config.inputOptions.controlFreakPrefab);

			// Hides the new pad's groups at child indexes 1 and 5, as Pause does.
			UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
			UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);

		
		}
	}
	public void select6BtnControl()
	{
		// Mirrors select4BtnControl for the six-button pad.
		GameObject.Find ("Select6Btns").GetComponent<Image> ().sprite = Resources.Load<Sprite>("select_button");
		GameObject.Find ("Select4Btns").GetComponent<Image> ().sprite = Resources.Load<Sprite>("unselect_button");
		if (UFE.config.inputOptions.controlFreakPrefab != SixBtnsInput) {
			UFE.config.inputOptions.controlFreakPrefab = SixBtnsInput;
			Destroy (UFE.controlFreakPrefab);
			UFE.controlFreakPrefab = (GameObject)Instantiate (UFE.config.inputOptions.controlFreakPrefab);
			UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
			UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);

			// Applies the same rule as Start: for selectedPlayer 4 or 6, two buttons in group 5
			// stay hidden.
			if (GameManager.Instance.selectedPlayer == 4 || GameManager.Instance.selectedPlayer == 6)
			{
				UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).transform.GetChild(2).gameObject.SetActive(false);
				UFE.controlFreakPrefab.transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).transform.GetChild(5).gameObject.SetActive(false);
			}
		}
	}
}
