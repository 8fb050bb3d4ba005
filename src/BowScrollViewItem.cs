/*
 * One row of a scroll view. It clones itemPrefab subItemCount times into a line of child cells and
 * fills them when the row is bound to a data index. UpdateUserData fills the cells through
 * updateMethod, or else through a SendMessage to notifyObject, and also through an optional Lua
 * script. The message and Lua handlers call back into FillUserItems, which sees the row index and
 * may change isDataValid only while that dispatch is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class BowScrollViewItem : MonoBehaviour
{
	public GameObject notifyObject;
	public string notifyMessage = "OnUpdateScrollData";
	public string luaFunction;
	public Vector3 startPosition = Vector3.zero;
	public Vector3 subItemSize = Vector3.zero;
	public int subItemCount = 1;

	public Func<int, GameObject, bool> updateMethod = null;	

	public GameObject itemPrefab;
	[HideInInspector]
	public int itemHeight;
	public bool enableTouch = true;
	
	private bool _isUpdatingBlock = false;
	private bool _isDataValid = false;
	
	private int __tempUserDIndex = 0;
	private int offsetEx;

	private List<GameObject> subItems = new List<GameObject>();

	// data index
	public int dataIndex { get; private set; }
	// show index
	public int showIndex { get; private set; }

	public BowScrollView uiScrollView
	{
		get { return transform.parent.GetComponent<BowScrollView>(); }
	}
	
	/// <summary>
	/// Writes are ignored unless UpdateUserData is mid-dispatch (_isUpdatingBlock), so only its
	/// callbacks can mark the row valid.
	/// </summary>
	public bool isDataValid
	{
		get { return _isDataValid; }
		set
		{
			if (_isUpdatingBlock)
			{
				_isDataValid = value;
			}
		}
	}

	/// <summary>
	/// Maps sub-item i to data index row*subItemCount+i, using the row UpdateUserData parked in
	/// __tempUserDIndex. For example, row 2 with 3 cells asks for 6, 7 and 8. Any true result marks
	/// the row valid.
	/// </summary>
	public void FillUserItems( System.Func<int, GameObject, bool> func )
	{
		for( int i = 0; i < subItemCount; ++i )
		{
			isDataValid |= func(__tempUserDIndex * subItemCount + i, subItems[i]);
		}
	}

	public void FillUserItems( LuaFunction func )
	{
		for( int i = 0; i < subItemCount; ++i )
		{
			isDataValid |= (bool)(func.Call(__tempUserDIndex * subItemCount + i, subItems[i])[0]);
		}
		func.Dispose();
	}

	public IEnumerable<GameObject> GetSubItem()
	{
		for( int i = 0; i < subItems.Count; ++i )
		{
			yield return subItems[i];
		}
	}

	public IEnumerable<T> GetSubItemComponent<T>() where T : Component
	{
		for( int i = 0; i < subItems.Count; ++i )
		{
			yield return subItems[i].GetComponent<T>();
		}
	}

	public void LoadSubItems()
	{
		// Truncates the prefab's BoxCollider height to int, so the prefab must carry a
		// BoxCollider.
		itemHeight = ( int )itemPrefab.GetComponent<BoxCollider>().size.y;
		
		for( int i = 0; i < subItemCount; ++i )
		{
			GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
			go.name = i.ToString();
			TransformEx.AttachTo(go.transform, transform, true);
			
			// Cells sit in a straight line: with startPosition (0,0,0) and subItemSize (100,0,0),
			// cell 2 lands at (200,0,0). Each call appends more clones to subItems.
			go.transform.localPosition = startPosition + subItemSize * i;	
			go.transform.localScale = itemPrefab.transform.localScale;
			
			subItems.Add (go);

			if (enableTouch)
			{
				if (go.GetComponent<LitUITouchEvent>() == null)
				{
					go.AddComponent<LitUITouchEvent>();	
				}
			}

			// A clone that already carries BowDragScrollView gets its settings copied from the
			// prefab's component through OnClone. Otherwise a fresh one is added.
			if (null == go.GetComponent<BowDragScrollView>())
			{
				// 自己新加上bowDragScrollView
				go.AddComponent<BowDragScrollView>();
			}
			else
			{
				// item上自己带着bowDragScrollView
				itemPrefab.GetComponent<BowDragScrollView>().OnClone(go.GetComponent<BowDragScrollView>());
			}

			go.SetActive(true);
		}
	}

	// Use this for initialization
	void Start ()
	{
		LitUITouchEvent parallelDragable;
		// GetComponentInChildren also checks this object itself, and only the first
		// LitUITouchEvent it finds is switched to Parallel2Card.
		if ((parallelDragable = GetComponentInChildren<LitUITouchEvent>()) != null)
		{
		    parallelDragable._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;
		}
	}

	private void Awake()
    {
        this._isDataValid = true;
        this.showIndex = -1;
        this.dataIndex = -1;
    }

    public virtual void UpdateShowIndex( int sIndex )
    {
        this.showIndex = sIndex;
    }

    //与NGUI接口的数据更新
    public virtual bool _UpdateUserData( int dIndex )
    {
		// Accepts indices 0 to 19 only. Anything else marks the row invalid and leaves dataIndex
		// unchanged.
		if( dIndex >= 0 && dIndex < 20 )
		{
			this.dataIndex = dIndex;
			this._isDataValid = true;
		}
		else
		{
			this._isDataValid = false;
		}

		return _isDataValid;
	}


	//自定义数据更新
	public virtual bool UpdateUserData( int dIndex )
    {
		// Starts invalid so that only a callback returning true makes the row valid. A negative
		// index returns false at once.
		_isDataValid = false;

		if (dIndex < 0)
		{
			return isDataValid;
		}

        this._isUpdatingBlock = true;

		if( null != updateMethod )
		{
			for( int i = 0; i < subItemCount; ++i )
			{
				isDataValid |= updateMethod(dIndex * subItemCount + i, subItems[i]);
			}
		}
		else if( notifyObject != null && !string.IsNullOrEmpty( notifyMessage ) )
        {
            __tempUserDIndex = dIndex;
            notifyObject.SendMessage( notifyMessage, this, SendMessageOptions.DontRequireReceiver );
            __tempUserDIndex = 0;
        }

		// The Lua script runs in addition to updateMethod or the message, not instead of them.
		if( !string.IsNullOrEmpty( luaFunction ))
		{
			__tempUserDIndex = dIndex;
			LuaSystem.Instance().RunUIScript( luaFunction, this );
			__tempUserDIndex = 0;
		}

        this._isUpdatingBlock = false;
		
        // dataIndex moves only when some cell accepted the data, so a rejected index keeps the old
        // binding.
        if (this.isDataValid)
        {
            this.dataIndex = dIndex;
        }

        return this.isDataValid;
    }
    
	//滚动当前这项，告诉colliderEventExt，BowScrollView滚动了
	public virtual void ScrollValue( Vector3 offset )
	{
		uiScrollView.ScrollItem(offset, true, true);	
	}
	
	public bool IsCenterItem()
	{
		return uiScrollView.IsCenterItem(this);
	}

	public void AddDepthEx( int _offset )
	{
		// Repeated offsets are skipped. Since offsetEx starts at 0, a first call with 0 also does
		// nothing.
		if (offsetEx == _offset)
		{
			return ;	
		}

		offsetEx = _offset;

		UIWidget []sprItems = transform.GetComponentsInChildren<UIWidget>(true);
		if ( sprItems != null  )
		{
			for ( int a=0; a<sprItems.Length; a++ )
			{
				// Depth follows GetComponentsInChildren order, inactive widgets included: offset
				// 100 gives 100, 101, 102 and so on.
				sprItems[a].depth = a + _offset;
			}
		}
	}
}
