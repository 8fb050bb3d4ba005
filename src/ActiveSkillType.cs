// A card's active skill, by its index in WarriorCard.skillLevel.
public enum ActiveSkillType
{
    Count = 6,
}
