// The kind of a friend boss.
public enum FriendBossType
{
}
