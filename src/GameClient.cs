// The session of the signed-in player.
public static class GameClient
{
    public static Account account = new Account();
    public static int pid;
    public static string token = string.Empty;
    public static bool isLogin;
}
