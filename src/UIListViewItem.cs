/*
 * Base for list row views, holding a ListViewItem and declaring Show and Hide.
 */
using UnityEngine;

public abstract class UIListViewItem : MonoBehaviour {
	
	public ListViewItem item;
	
	public abstract void Show();
	public abstract void Hide();
}
