/*
 * A game system that opens at a level: the system column of SystemRequestTemplate.
 */
public enum SystemType
{
}
