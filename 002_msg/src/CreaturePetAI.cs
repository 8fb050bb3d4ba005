/*
 * The AI of a battle pet: it fights as a creature does, for the team it is given.
 */
public class CreaturePetAI : NormalCreatureAI
{
}
