// Handles of the UI screens that the city shows.
public enum UI_SCREEN
{
    MAIN = UIUtility.DEFAULT_SCREEN,
    FUNCTION = UIUtility.DEFAULT_SCREEN + 1,
    GUIDE = UIUtility.DEFAULT_SCREEN + 2,
}
