/*
 * Exit-confirmation panel that Show toggles, hiding it if it is already showing; opening and
 * closing push and pop it on the panel stack, and the quit button ends the application.
 */
using UnityEngine;
using LuaInterface;


public class MsgExitGamePanel : PanelLogic	
{
	public MsgExitGamePanel()
	{
	}

    public static void Show()
    {
        if (UIUtility.IsPanelShowing("MsgExitGamePanel"))
        {
            UIUtility.HidePanel("MsgExitGamePanel");
        }
        else
        {
            UIUtility.ShowPanel("MsgExitGamePanel");
        }
    }
	
	public void OnClickQuit()
    {
        PlatformUtils.QuitApplication();
	}
	
	protected override void OnOpen()
	{
		
		PanelStack.PushPanel(this, passiveCall, false);
	}
	
	protected override void OnClose()
	{
		PanelStack.PopPanel(this, passiveCall, false);
	}


	
}
