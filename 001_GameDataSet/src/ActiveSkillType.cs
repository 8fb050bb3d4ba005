/*
 * A card's active skill, by its index in WarriorCard.skillLevel; ActiveSkillTemplate's type is the
 * index plus one. A card has the six leveled spells of SpellFilter: three slots, prologue,
 * ultimate and escape.
 */
public enum ActiveSkillType
{
    Count = 6,
}
