/*
 * The level script for treasure stages keeps the base PvE controller setup unchanged.
 */
using UnityEngine;

public class LevelTreasureStageScript : LevelPvEScript
{
    protected override ControllerPvE InitController()
    {
        return base.InitController();
    }
}
