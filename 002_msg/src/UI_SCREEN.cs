/*
 * Handles of the UI screens that the city shows: MAIN is the default screen of the main panels;
 * FUNCTION and GUIDE are the first two screens made by UIUtility.CreateScreen.
 */
public enum UI_SCREEN
{
    MAIN = UIUtility.DEFAULT_SCREEN,
    FUNCTION = UIUtility.DEFAULT_SCREEN + 1,
    GUIDE = UIUtility.DEFAULT_SCREEN + 2,
}
