
/// <summary>
/// Names four states for the auto button, with implicit values 0 to 3 and Normal first.
/// </summary>
public enum AUTO_BTN_STATE
{
    Normal,
    Tournament,
    Resources,
    PK,
}
