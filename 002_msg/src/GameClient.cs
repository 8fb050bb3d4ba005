// The session of the signed-in player: the account, the player id and token the login server gave,
// and whether the game server has taken the login.
public static class GameClient
{
    public static Account account = new Account();
    public static int pid;
    public static string token = string.Empty;
    public static bool isLogin;
}
