using MoreMountains.Tools;

/// <summary>
/// Game state that lives on across scene loads: the mode, the stage and the selected fighters,
/// the music flag and the match's round counts.
/// </summary>
public class GameManager : PersistentSingleton<GameManager>
{
    public bool isTutorial;
    public GameMode gamemode;
    public int currentLevel;
    public int selectedPlayer;
    public int selectedEnemy;
    public bool isMusic;
    public bool isRoundEnds;
    public bool isGameEnds;
    public bool isReplay;
    public int player1Rounds;
    public int player2Rounds;

    /// <summary>
    /// Back to the first stage before the menu: level, enemy and round counts to zero, flags cleared.
    /// </summary>
    public void reset()
    {
        currentLevel = 0;
        selectedEnemy = 0;
        player1Rounds = 0;
        player2Rounds = 0;
        isRoundEnds = false;
        isGameEnds = false;
        isReplay = false;
    }
}
