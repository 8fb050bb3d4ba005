/*
 * A building subtype adding no members; it behaves exactly as LevelPvP2Building.
 */
using UnityEngine;

public class LevelPvP2Goal : LevelPvP2Building
{
}
