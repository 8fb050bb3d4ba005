/*
 * Shows server-side notices. On open it downloads and parses the notice JSON into a static cache,
 * or reuses the cache, then refreshes the list; each row's toggle feeds UpdateText, which shows an
 * entry's body in the plain label or in one of the preset picture layouts. Clear drops the cache
 * so the next open downloads again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PostPanel : PanelLogic
{
	public class NoticeData
	{
		public List<Content> list;
		public string weltext;
	}

	public class Content
	{
		public string title;
		public byte bNew;
		public byte bHot;
		public string text;
		public int texId;//0:无图文
		public string texName;//图片名
	}

	public LitUIScrollView scrollView;
	public UILabel lblText;
	public static NoticeData data;
	/// <summary>
	/// False while the panel is open and true once it has closed.
	/// </summary>
	public static bool isFinish;
	/// <summary>
	/// -1 means nothing is shown yet, so the first UpdateText call always proceeds while a repeat
	/// of the same index is skipped.
	/// </summary>
	int mIndex = -1;
	public UIScrollView textScrollView;
	public GameObject[] texObjs;
	GameObject objTex;
	static PostPanel()
	{
	}

	protected override void OnClose()
	{
		isFinish = true;
		base.OnClose();
	}
	protected override void OnOpen()
	{
		isFinish = false;
		mIndex = -1;
		base.OnOpen();
		if(data == null)
		{
			StartCoroutine(readText());
		}else
		{
			Show();
		}
	}

	public static void Clear()
	{
		data = null;
	}

	IEnumerator readText()
	{
		// With no notice server configured, the panel closes itself.
		if(GameConfig.Instance == null || string.IsNullOrEmpty(GameConfig.Instance.gameConfigData.noticeServer))
		{
			OnClickClose();
			yield break;
		}
		string url = GameConfig.Instance.gameConfigData.noticeServer + "?" + GameConfig.Instance.urlConfigParam;
		Debug.Log(url);
		var www = new WWW(url);
		// Polls each frame, showing the wait panel whenever it is missing, and hides it once the
		// request finishes.
		while (!www.isDone)
		{
            if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel") == false)
            {
                UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
            }
            yield return null;
		}
        if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel") == true)
        {
            UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
        }
        // On a request error, or on JSON that fails to parse or parses to null, the coroutine logs
        // and stops with data still null, so the next open retries.
        if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Connection Error : " + GameConfig.Instance.gameConfigData.noticeServer);
			yield break;
		}
		
		try
		{
			data =  JsonHelper.ToObject<NoticeData>(www.text, true);
			
			if (data == null)
			{
				throw new System.Exception("Error Json Format ...");
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError("Can't Parse JsonStruct From noticeServer ! " + ex.ToString());
			yield break;
		}
		
		www.Dispose();
		yield return null;
		Show();
	}

	void Show()
	{
		scrollView.RefreshData(0); 


	}

	void OnUpdateScrollData(LitUIScrollViewItem scrollItem)
	{
		scrollItem.FillUserItems(delegate(int dataIndex, GameObject itemGo) {
			PostGridItem postItem = itemGo.GetComponent< PostGridItem >();
			// Returns whether the index lies inside the list; row 0 is passed needClick true so it
			// starts checked.
			if ((dataIndex < data.list.Count) && postItem)
			{
				postItem.SetData(dataIndex, this, dataIndex == 0);
			}
			return (dataIndex < data.list.Count);
		});
	}

	public void UpdateText(int index)
	{
		if (mIndex == index)
		{
			return;
		}
		if (index < 0 || index >= data.list.Count)
		{
			return;
		}
		mIndex = index;
		lblText.text = data.list[index].text;
		// The previous picture layout is hidden first so at most one is visible.
		if (objTex != null)
		{
			objTex.SetActive(false);
		}
		lblText.gameObject.SetActive(true);
		// texId is 1-based: texId 2 selects texObjs[1], while 0 gives -1 and keeps the plain
		// label.
		int texIndex = data.list[index].texId - 1; //custom indx base 1
		string texNameStr = data.list[index].texName;
		if (texIndex >= 0 && texObjs.Length> texIndex)
		{
			objTex = texObjs[texIndex];
			if (objTex != null)
			{
				objTex.SetActive(true);
				// A "texLabel" label in the layout takes the text and hides the plain label; a
				// "texSprite" texture gets the named image when texName is set.
				Transform transLbl = NGUITools.FindChild(objTex, "texLabel");
				if (transLbl != null)
				{
					UILabel lbl = transLbl.GetComponent<UILabel>();
					if (lbl != null)
					{
						lbl.text = data.list[index].text;
						lblText.gameObject.SetActive(false);
					}
				}
				transLbl = NGUITools.FindChild(objTex, "texSprite");
				if (transLbl != null && !string.IsNullOrEmpty(texNameStr))
				{
					UITexture tex = transLbl.GetComponent<UITexture>();
					if (tex != null)
					{
						tex.MainTexture = new TextureEx(texNameStr);
					}
				}
			}
		}


		textScrollView.ResetPosition();
	}
}
