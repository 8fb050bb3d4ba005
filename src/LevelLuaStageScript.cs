/*
 * Runs the Lua stage's Init with the current LevelLuaStage's entry, before the base Init.
 */
using UnityEngine;

public class LevelLuaStageScript : LevelScript
{
	public override void Init ()
	{
        LuaSystem.Instance().CacheCall("LuaStage.Init", LevelLuaStage.current.stageEntry);
		base.Init ();
	}
}
