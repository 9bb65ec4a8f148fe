// Stand-in for the UFE fighting engine's data types, as the game's scripts use them.
using UnityEngine;
using UnityEngine.UI;

public class GlobalInfo
{
    public CharacterInfo[] characters;
    public CharacterInfo player1Character, player2Character;
    public RoundOptions roundOptions = new();
    public InputOptions inputOptions = new();
    public GUIOptions guiOptions = new();
    public FontOptions[] fontOptions = new FontOptions[0];
    public bool debugMode;
    // The game's own fields, through which gameplay hands its objects on across scene loads.
    public GameObject comletionDialog, failureDialog, p1Image, p2Image;
    public Text AlertText;
    public int currentRound;
}

public class CharacterInfo : ScriptableObject
{
    public string characterName;
    public float lifePoints, currentLifePoints, currentGaugePoints, maxGaugePoints;
}

public class RoundOptions
{
    public float timer;
    public bool hasTimer;
    public int totalRounds;
}

public class InputOptions
{
    public GameObject controlFreakPrefab;
    public InputManagerType inputManagerType;
}

public enum InputManagerType { UnityInputManager, cInput }

public class GUIOptions
{
    public Texture2D roundWonMarker;
    public GUIBarOptions lifeBarOptions1, lifeBarOptions2, gaugeBarOptions1, gaugeBarOptions2;
    public bool hasGauge;
    public FontId alertFont, timerFont;
}

public class GUIBarOptions
{
    public Texture2D backgroundImage, fillImage;
    public Rect backgroundRect, fillRect;
}

public enum FontId { Font1 }

public class FontOptions
{
    public FontId fontId;
    public GameObject fontPrefab;
}

public class InputReferences
{
    public Texture2D activeIcon;
}

public class StageOptions { }
public class MoveInfo { }
public class HitBox { }
public enum Side { Left, Right }
public enum ButtonPress { Start }

public class ControlsScript
{
    public int roundsWon;
    public ControlsScript opControlsScript;
}

public class AbstractInputController
{
    public bool isReady = true;
    public bool GetButtonDown(ButtonPress button) => button == ButtonPress.Start && Input.GetKeyDown(KeyCode.Return);
}

public class UFEUpdate : MonoBehaviour
{
    public virtual void DoFixedUpdate() { }
}
