// A boss the fight panel shows a bar for, with the priority that picks which bar comes first.
public class BossCreature
{
    public Creature creature;
    public int priority;

    public bool dead;

    public BossCreature(Creature creature, int priority)
    {
        this.creature = creature;
        this.priority = priority;
    }
}
