/*
 * Login server picker. Show loads the server list through GameConfig when it is not loaded yet,
 * then refreshes the scroll view; the two tab buttons set btnState and refresh, and the fill
 * callback reads rows from the recommended id list or the full list. A chosen row reaches
 * OnClickServerItem through SendMessageUpwards, which hands the entry to the login panel and
 * closes the picker.
 */
using UnityEngine;
using static GameConfig;
using System;

public class ServerListPanel : MonoBehaviour {

	public GameObject backgroundObj;
	public UITweener tweener;
	public LoginPanel loginPanel;

	public ServerListItem[] recommondItemList;
	public ServerListItem[] serverItemList;

	public LitUIScrollView serverScrollView;

	public UIToggle Recommond;
	public UIToggle Listing;

	/// <summary>
	/// Starts as RECOMMEND, the first enum value, so the recommended tab shows until a tab button
	/// changes it.
	/// </summary>
	private ServerListState btnState;

	enum ServerListState
	{
		RECOMMEND, NORMAL,
	}

	public void Show()
	{
		if(GameConfig.Instance.serverListConfigData == null)
		{
			GameConfig.Instance.InitServerList(isOk => {
				if(isOk)
				{
					UIUpdate ();
				}else
				{
					MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_list_init_error"), string.Empty, MessageBoxButtonTypes.OK, null);
					return;
				}
			});
		}else
		{
			UIUpdate ();
		}
	}

	void UIUpdate()
	{
		backgroundObj.SetActive(true);

		if(serverScrollView != null)
		{
			serverScrollView.RefreshData(0);
		}
	}

	public void OnUpdateScrollData(LitUIScrollViewItem item)
	{
		// Each call returns true for a filled row, and false after hiding the row once the index
		// passes the current list.
		item.FillUserItems(delegate(int index, GameObject obj)
		{
			ServerListItem itm = obj.GetComponent<ServerListItem>();
			switch(btnState){
			case ServerListState.RECOMMEND:
				if(index >= GameConfig.Instance.serverListConfigData.recommond.Count)
				{
					itm.SetData(null);
					return false;
				}
				// Recommended entries are ids looked up in the server map; an id missing from the
				// map gives null, which hides that row while still returning true.
				string serverId = GameConfig.Instance.serverListConfigData.recommond[index];
				ServerConfigData srvData = null;
				GameConfig.Instance.serverListConfigData.serverList.TryGetValue(serverId, out srvData);
				itm.SetData(srvData, true);
				return true;
			case ServerListState.NORMAL:
				if(index >= GameConfig.Instance.serverListConfigData.serverList.Count)
				{
					itm.SetData(null);
					return false;
				}
				ServerConfigData srvData2 = GameConfig.Instance.serverListConfigData.list[index];
				itm.SetData(srvData2);
				return true;
			}
			return false;
		});
	}

	public void OnClickClose()
	{
		// Closing hides the background and replays the tweener from its start.
		backgroundObj.SetActive(false);
		tweener.ResetToBeginning();
		tweener.enabled = true;
	}

	void OnClickServerItem(ServerConfigData serverData)
	{
		loginPanel.ShowCurServerData(serverData);
		OnClickClose();
	}
	
	public void OnClickBtnRefresh()
	{
		// Every fixed row in both arrays is blanked first, then the list reloads; the view
		// refreshes only on success, and a failure shows an error box.
		for(int i = 0; i < recommondItemList.Length; i++)
		{
			ServerListItem recommondItem = recommondItemList[i];
			recommondItem.SetData(null);
		}

		for(int i = 0; i < serverItemList.Length; i++)
		{
			ServerListItem serverItem = serverItemList[i];
			serverItem.SetData(null);
		}

		GameConfig.Instance.InitServerList(isOk => {
			if(isOk)
			{
				UIUpdate ();
			}else
			{
				MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_list_init_error"), string.Empty, MessageBoxButtonTypes.OK, null);
				return;
			}
		});
	}

	public void OnClickBtnRecommendList(){
		btnState = ServerListState.RECOMMEND;
		if(serverScrollView != null)
		{
			serverScrollView.RefreshData(0);
		}
	}

	public void OnClickBtnNormalList(){
		btnState = ServerListState.NORMAL;
		if(serverScrollView != null)
		{
			serverScrollView.RefreshData(0);
		}
	}

}
