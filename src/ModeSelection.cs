/*
 * Main-menu controller. On start it seeds first-run preferences and flips a stored "Value" between
 * 1 and 2. Escape toggles the exit dialog. Buttons pick a game mode on the shared GameManager and
 * load scene index 2 behind the loading panel, open store or social pages, toggle music, or show
 * and hide three extra buttons. The two bools track what is visible, so each press flips the
 * matching state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using UnityEngine.UI;


public class ModeSelection : MonoBehaviour
{
    public GameObject exitDialog; 
    public  GameObject Loading;


    public GameObject rateUsBtn;
    public GameObject moreFunBtn;
    public GameObject facebookBtn;

    bool isExitShown;
    bool isSettingsShown;
     
	
	void Start ()
    {
        // Defaults are written only when this flag reads false.
        if (!PlayerPreFX.GetBool("isNotFirstTime"))
        {
            PlayerPreFX.SetBool("IS_SOUND_EFFECTS_ACTIVE", true);
            PlayerPrefs.SetInt("PlayingCounter", 1);
        }
        print("Ad1 Main Menu");
        // Alternates each start: a missing or 2 value becomes 1, and 1 becomes 2.
        if (PlayerPrefs.GetInt("Value", 0) == 1)
        {
            PlayerPrefs.SetInt("Value", 2);
        } else
        {
            PlayerPrefs.SetInt("Value", 1);
        }
	}
    void showAd()
    {
    }
    void hideLoading() { Loading.SetActive(false); }

	
	void Update () 
    {
        // Each Escape press flips the dialog, keeping isExitShown in step with its active state.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isExitShown)
            {
                print("Show exit dialog"); 
                exitDialog.SetActive(true);
                isExitShown = true;
            }
            else 
               if (isExitShown)
                {
                    print("Hide exit dialog");
                    
                    exitDialog.SetActive(false); 
                    isExitShown = false;
                }
        }

	}

    /// <summary>
    /// Values 1 to 3 choose the mode. Any other value leaves gamemode as it was but still loads the
    /// scene.
    /// </summary>
    public void modeSelected(int mode)
    {
        
        if (mode == 1)
        {
             GameManager.Instance.gamemode = GameMode.Arcade;
            
        }
        else if (mode == 2)
        {
             GameManager.Instance.gamemode = GameMode.VSMode;
            
        }
        else if (mode == 3)
        {
            GameManager.Instance.gamemode = GameMode.Knockout;
           
        }
        Loading.SetActive(true);
        // The coroutine is started by its name string, so it must match changeScene exactly.
        StartCoroutine("changeScene");
       
    }

    IEnumerator changeScene()
    {
        // Yields at least one frame so the loading panel activated just before can draw before the
        // blocking load of build index 2.
        yield return new WaitForSeconds(0.001f);
        Application.LoadLevel(2);
    }

    public void exit()
    {
        exitDialog.SetActive(false);
        Application.Quit();
    } 

    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightgame");
        exitDialog.SetActive(false);
    }
    public void facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void moreFun()
    {
        print("show more fun");
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void soundsSettings()
    {
        // Finds objects by name, so "SoundBtn" and "click" must exist and be active in the scene.
        if (!GameManager.Instance.isMusic)
        {
            SoundManager.Instance.playMusic();
            GameManager.Instance.isMusic = !GameManager.Instance.isMusic;
            GameObject.Find("SoundBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("sound_off");
            if (GameManager.Instance.isMusic)
            {
                GameObject.Find("click").GetComponent<AudioSource>().Play();
            }

        }
        else
        {
            SoundManager.Instance.stopMusic();
            GameManager.Instance.isMusic = !GameManager.Instance.isMusic;
            GameObject.Find("SoundBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("sound_on");

        }

    }

    public void settingsBtnPressed()
    {
        // The three buttons always switch together, as one settings group.
        if (isSettingsShown)
        {
            isSettingsShown = false;
            rateUsBtn.SetActive(false);
            moreFunBtn.SetActive(false);
            facebookBtn.SetActive(false);
        }
        else
        {
            isSettingsShown = true;
            rateUsBtn.SetActive(true);
            moreFunBtn.SetActive(true);
            facebookBtn.SetActive(true);
        }
    }
}
