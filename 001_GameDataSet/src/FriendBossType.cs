/*
 * The kind of a friend boss: the fbType column of FriendBossTemplate.
 */
public enum FriendBossType
{
}
