/*
 * Base class for tip panels: subclasses provide SetData, AddItem and ClearItems, and this class
 * lays out the content. Reposition stacks the active children top to bottom in name order. The
 * background is sized to the widest child plus the summed child heights plus the margins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITips : MonoBehaviour
{
	[HideInInspector]
	public UISprite background;
	public RectOffset margin;

	/// <summary>
	/// Items created through a subclass's AddItem and removed by its ClearItems.
	/// </summary>
	protected List<GameObject> itemList = new List<GameObject>();

	public virtual void SetData(object[] objs)
	{
		
	}

	public virtual GameObject AddItem(GameObject ListItemPrefab)
	{
		return null;
	}

	public virtual void ClearItems()
	{
	
	}	

	public void CreateBackground(UISprite bg)
	{
		GameObject goBG = UnityEngine.Object.Instantiate(bg.gameObject) as GameObject;
		goBG.SetActive(true);
		goBG.transform.AttachTo(transform);
		Vector3 bgLocPos = goBG.transform.localPosition;
		// The clone's local z is set one unit above this panel's local z.
		bgLocPos.z = transform.localPosition.z + 1f;
		goBG.transform.localPosition = bgLocPos;
		background = goBG.GetComponent<UISprite>();
		background.width = bg.width;
		background.height = bg.height;
		
	}

	public static int SortByName(Transform a, Transform b) { return System.String.Compare(a.name, b.name); }
	/// <summary>
	/// Recalculate the position or children of this panel,
	/// performing all calculation locally to avoid unnecessary calculation
	/// </summary>
    public virtual void Reposition()
    {
        Transform myTr = transform;
        float x = 0f;
        float y = 0f;


        List<Transform> list = new List<Transform>();
		int i ;
		Transform childTr;
		// Only active children are laid out, and each is first asked to UpdateSize so its
		// BackGround widget size is current.
		for (i = 0; i < myTr.childCount; ++i)
		{
			childTr = myTr.GetChild(i);
			if (childTr && NGUITools.GetActive(childTr.gameObject))
			{
				//hack触发升级组件里面的大小
				childTr.SendMessage("UpdateSize",SendMessageOptions.DontRequireReceiver);
				list.Add(childTr);
			}
		}

        // Sort by name
        list.Sort(SortByName);
		int length = list.Count;
		for (i = 0; i < length; ++i)
		{
			Transform child = list[i];
			// Children without a "BackGround" child carrying a UIWidget are left out of both
			// sizing and placement.
			Transform bg = child.Find("BackGround");
			if (bg != null)
			{
				UIWidget widget = bg.GetComponent<UIWidget>();
				if (widget != null)
				{
					if (widget.width > x)
					{
						x = widget.width;
					}
					y += widget.height;
				}
			}
		}

		x += margin.left + margin.right;
		y += margin.top + margin.bottom;

        // The size is kept at a minimum of 1 in each direction.
        x = Mathf.Max(x, 1);
        y = Mathf.Max(y, 1);

        if (background != null)
        {
            background.width = (int)x;
            background.height = (int)y;
        }
		
		// For example, with 10 on every margin and one 100x40 child, x = 120 and y = 60, so fx =
		// -50 and fy = 20. The child is then placed at (0, 0).
		float fx = margin.left - (float)x / 2f;
		float fy = -(margin.top) + (float)y / 2f;
		length = list.Count;
		for (i = 0; i < length; ++i)
		{
			Transform child = list[i];
			float z = child.localPosition.z;
			Transform bg = child.Find("BackGround");
			if (bg != null)
			{
				UIWidget widget = bg.GetComponent<UIWidget>();
				if (widget != null)
				{
					float width = widget.width / 2f;
					float height = widget.height / 2f;
					child.localPosition = new Vector3(Mathf.FloorToInt(fx + width), Mathf.FloorToInt(fy - height), z);
					fy -= widget.height;
				}
			}
		}
        
    }

	/// <summary>
	/// Receives the message sent by TipsTextItem.Refresh, so a text change re-lays out the panel.
	/// </summary>
	private void OnItemChanged(GameObject obj)
	{
		Reposition();
	}
}
