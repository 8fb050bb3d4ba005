/*
 * Shows a new best rank, how far it rose and the reward. OpenUpMaxRankPanel stores the values in
 * static fields before it opens the panel by name, and OnOpen then writes them into the labels.
 */
using UnityEngine;

public class UpMaxRankPanel : PanelLogic
{
	private static int currentRank;
	private static int upRank;
	private static int reward;
	
	public string rankFormat;
	
	public UILabel rankLabel;
	public UILabel upLabel;
	public UILabel rewardLabel;
	
	public static void OpenUpMaxRankPanel(int cur, int up, int _reward)
	{
		currentRank = cur;
		upRank = up;
		reward = _reward;
		UIUtility.ShowPanel("UpMaxRankPanel");
	}
	
	protected override void OnOpen()
	{
		PanelStack.PushPanel(this, passiveCall);
		
		// rankFormat is set on the component and needs a {0} placeholder for the rank to appear.
		rankLabel.text = string.Format(rankFormat, currentRank);
		upLabel.text = upRank.ToString();
		rewardLabel.text = reward.ToString();
	}
	
	protected override void OnClose()
	{
		PanelStack.PopPanel(this, passiveCall);
	}
}
