/*
 * Toolbar anchor positions numbered 1–6, top to bottom, with left before right in each row.
 */
namespace quicksdk
{
    public enum ToolbarPlace
    {
        QUICK_SDK_TOOLBAR_TOP_LEFT = 1,
        QUICK_SDK_TOOLBAR_TOP_RIGHT = 2,
        QUICK_SDK_TOOLBAR_MID_LEFT = 3,
        QUICK_SDK_TOOLBAR_MID_RIGHT = 4,
        QUICK_SDK_TOOLBAR_BOT_LEFT = 5,
        QUICK_SDK_TOOLBAR_BOT_RIGHT = 6,
    }
}
