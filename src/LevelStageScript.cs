/*
 * Adds no members to LevelPvEScript, so stage scenes use its behaviour unchanged.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LevelStageScript : LevelPvEScript
{
}
