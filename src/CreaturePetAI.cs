// The AI of a battle pet.
public class CreaturePetAI : NormalCreatureAI
{
}
