/// <summary>
/// The match mode: SelectionScene treats VSMode apart from Arcade and Knockout.
/// </summary>
public enum GameMode
{
    Arcade,
    VSMode,
    Knockout
}
