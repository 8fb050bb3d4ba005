/*
 * Serializable pair of a talent id and its passive spell, plus an unserialized snapshot.
 */
using System;

[Serializable]
public class TalentFilterEntry
{
	public int entry;
	public MultiLevelPassiveSpell passiveSpell;
	[NonSerialized]
	public MultiLevelPassiveSpell savedPassiveSpell;
}
