/*
 * One server row: SetData fills name, localized status, status colours, state texture and new tag
 * from a server entry, or hides the row for null. A click sends the stored entry up the hierarchy
 * as OnClickServerItem.
 */
using UnityEngine;
using System;
using static GameConfig;

public class ServerListItem : MonoBehaviour {

	public UILabel lblServerName;
	public UILabel lblServerStatus;

	public GameObject objNewServerTag;

	private ServerConfigData serverData;



	public void SetData(ServerConfigData data, bool isRecommond = false)
	{
		serverData = data;
		if(data == null){
			gameObject.SetActive(false);
			return;
		}

		lblServerName.text = serverData.name;
		// The numeric status becomes its enum name to build the localization key; a number with no
		// enum name gives null, leaving the key ending in an empty part.
		string serverStatus = Enum.GetName(typeof(ServerStatus), serverData.status);
		lblServerStatus.text = GameLocalization.GetValue (string.Format("ui_server_status_{0}", serverStatus));

		lblServerName.color = UIHelper.GetServerStatusColor((GameConfig.ServerStatus)serverData.status);
		lblServerStatus.color = UIHelper.GetServerStatusColor((GameConfig.ServerStatus)serverData.status);
		
		Transform stateTrans = NGUITools.FindChild(gameObject, "State");
		if(stateTrans != null)
		{
			UITexture uiTexture = stateTrans.GetComponent<UITexture>() as UITexture;
			
			// The state texture comes from a Lua UI texture template keyed by "login_state" plus
			// the raw status number.
			string templateId = "login_state" + serverData.status;
			LuaInterface.LuaTable texTemplateData = TemplateLuaData.GetUITextureTemplateData(templateId);
			if(uiTexture != null && texTemplateData != null){
				uiTexture.MainTexture = new TextureEx(texTemplateData["assetPath"] as string);
			}
		}


		objNewServerTag.SetActive (serverData.isnew == 1);
		gameObject.SetActive(true);
	}

	public void OnClickServer()
	{
		if(serverData != null)
		{
			SendMessageUpwards("OnClickServerItem", serverData, SendMessageOptions.DontRequireReceiver);
		}
	}

}
