/*
 * Manages the static main player: CreatePlayer builds one from a Lua login table and hands it to
 * GameClient, the platform login hook and chat, SetGuidePlayer installs a given player, and
 * LogoutMainPlayer clears it.
 */
using UnityEngine;
using LuaInterface;

public class PlayerUtility
{
    public static void LogoutMainPlayer()
    {
        if (Player.mainPlayer != null)
        {
            Player.mainPlayer = null;
            PlatformUtils.OnMainPlayerLogout ();
        }
    }
    
    public static void SetGuidePlayer(Player player)
    {
        Player.mainPlayer = player;
        if (player != null)
        {
            player.InitWarriorCards();
            player.BuildFullTeam();
            player.BuildAllProperty(null);
        }
    }

	public static void CreatePlayer(LuaTable lbl)
	{
		Player player = new Player();
		if (null != player) {
			// Numbers are unboxed as double before the int cast, so each of these keys must hold a
			// double, or the unboxing throws InvalidCastException.
			player.pid = (int)((double)lbl.rawget ("uid"));
			player.token = (string)lbl.rawget ("token");
			player.idServer = (int)((double)lbl.rawget ("idservice"));
            player.wbServer = (int)((double)lbl.rawget("wbid"));
            player.title.level = (int)((double)lbl.rawget("title"));
			// no warrior card data
			player.HeroData = lbl;
			GameClient.pid = player.pid;
            GameClient.token = player.token;            
			Player.mainPlayer = player;
            PlatformUtils.OnMainPlayerLogin();

            ChatClient.instance.SetupChat();
		}
	}
}
