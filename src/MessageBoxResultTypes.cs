// The button of a message box that the player chose.
public enum MessageBoxResultTypes
{
    OK,
    Cancel,
    Abort,
    Retry,
    Ignore,
    Yes,
    No,
    Pay,
    Join,
    Open,
    GoClub,
    GoBag,
}
