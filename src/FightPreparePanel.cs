/*
 * Opens the panel by its registered name; OnOpen pushes it onto the panel stack and OnClose pops
 * it, passing passiveCall both times.
 */
using UnityEngine;

public class FightPreparePanel : PanelLogic {
	
	public static void OpenFightPreparePanel(){
		UIUtility.ShowPanel("FightPreparePanel");
	}
	
	protected override  void OnOpen(){
		PanelStack.PushPanel(this, passiveCall);
	}
	
    protected override void OnClose(){
		PanelStack.PopPanel(this, passiveCall);
	}
	
	public void OnClickReadyCombat(){
		
	}
	
	public void OnClickRequestCombat(){
		
	}
	
}
