/*
 * Main menu that puts GameManager into non-tutorial Arcade mode on start, then swaps the menu
 * panel for character selection behind a short fade.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public GameObject menu;
    public GameObject selection;
    void Start () {
        GameManager.Instance.isTutorial = false;
        GameManager.Instance.gamemode = GameMode.Arcade;
        CameraFade.StartAlphaFade(Color.black, true, 1);
        CameraFade.StartAlphaFade(Color.black, true, 5, 0, () => { });
    }
	void Update () {
	
	}
    public void StartCharacterSelect()
    {
        // Starts a 0.25-second fade whose completion callback starts a one-second fade; the panel
        // swap below happens at once, not after the fade.
        CameraFade.StartAlphaFade(Color.black, false, 0.25f, 0, () => { _StartCharacterSelect(1); });
        menu.SetActive(false);
        selection.SetActive(true);

    }
    static void _StartCharacterSelect(float fadeTime)
    {
        CameraFade.StartAlphaFade(Color.black, true, fadeTime);
    }
}
