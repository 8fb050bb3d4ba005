/*
 * The AI of a friend's boss: it fights as a creature does, with the spell cast rule its prefab
 * gives it.
 */
public class FriendBossAI : NormalCreatureAI
{
}
