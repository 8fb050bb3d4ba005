/*
 * Copies a player's icon, nickname, level and total fight power, computed at call time, into the
 * result labels.
 */
using UnityEngine;

public class PVPResultPlayer : MonoBehaviour
{
	public UITexture headIcon;
	
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel powerLabel;
	
	public void FlushResultPlayer(Player player)
	{
		headIcon.MainTexture = player.GetIcon();
		nameLabel.text = player.nickname;
		levelLabel.text = player.level.ToString();
		powerLabel.text = player.calculateFightPowerTotal().ToString();
	}
}
