// Lookups in the panel stack.
using System.Collections.Generic;

public partial class PanelStack
{
    /// <summary>
    /// The top of the stack is the last list entry; an empty stack gives false and a default pair.
    /// </summary>
    static bool GetTopPanel(out KeyValuePair<string, int> panelInfo)
    {
        if (panelStacks.Count == 0)
        {
            panelInfo = default(KeyValuePair<string, int>);
            return false;
        }
        panelInfo = panelStacks[panelStacks.Count - 1];
        return true;
    }

    static bool GetPrevPanelByName(string panelName, out KeyValuePair<string, int> panelInfo)
    {
        // The last match is used; not found (-1) and the bottom entry (0) both give false, since
        // nothing lies below them.
        int idx = panelStacks.FindLastIndex(p => p.Key == panelName);
        if (idx <= 0)
        {
            panelInfo = default(KeyValuePair<string, int>);
            return false;
        }
        panelInfo = panelStacks[idx - 1];
        return true;
    }
}
