// A game system that opens at a level.
public enum SystemType
{
}
