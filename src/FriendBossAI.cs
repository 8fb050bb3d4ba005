// The AI of a friend's boss.
public class FriendBossAI : NormalCreatureAI
{
}
