using UnityEngine;

/// <summary>
/// Character selection in the fight scene: the Arcade and VS panels, and the gameplay HUD that
/// the start button shows.
/// </summary>
public class SelectionScene : MonoBehaviour
{
    public GameObject ArcadePanel;
    public GameObject VSPanel;
    public GameObject gameplay;

    void Awake()
    {
        ArcadePanel.SetActive(GameManager.Instance.gamemode != GameMode.VSMode);
        VSPanel.SetActive(GameManager.Instance.gamemode == GameMode.VSMode);
        // From a next stage or a replay gameplay stays shown and starts the match itself.
        if (GameManager.Instance.currentLevel <= 0)
        {
            gameplay.SetActive(false);
        }
    }

    public void playerSelected(int player)
    {
        GameManager.Instance.selectedPlayer = player;
    }

    public void enemySelected(int enemy)
    {
        GameManager.Instance.selectedEnemy = enemy;
    }

    public void startBtnPressed()
    {
        // Outside VS mode the enemy is the stage's, so a replay meets the same opponent.
        if (GameManager.Instance.gamemode != GameMode.VSMode)
        {
            GameManager.Instance.selectedEnemy = GameManager.Instance.currentLevel;
        }
        ArcadePanel.SetActive(false);
        VSPanel.SetActive(false);
        UFE.config.player1Character = UFE.config.characters[GameManager.Instance.selectedPlayer];
        UFE.config.player2Character = UFE.config.characters[GameManager.Instance.selectedEnemy];
        gameplay.SetActive(true);
        UFE.StartGame();
    }
}
