// The data of one row of a UIListViewGroup, joined to the view that shows it.
using UnityEngine;

public class ListViewItem
{
    public UIListViewItem uiItem;

    public virtual void Initialize()
    {
    }

    public virtual void Hide()
    {
        if (uiItem != null)
        {
            uiItem.Hide();
        }
    }

    public virtual void FlushEnableCard(Vector2 clipScope, Vector2 clipScope2)
    {
        if (uiItem == null)
        {
            return;
        }
        Vector3 pos = uiItem.transform.localPosition;
        if (pos.x <= clipScope.x && pos.x >= clipScope.y && pos.y <= clipScope2.x && pos.y >= clipScope2.y)
        {
            uiItem.Show();
        }
        else
        {
            uiItem.Hide();
        }
    }
}
