/*
 * Sets hp to zero on every Creature in the scene; isBusy is never raised.
 */
using UnityEngine;

/// <summary>
///  秒杀当前所有狗粮怪
/// </summary>
public class Action5 : SceneActionBase
{
    public override void DoAction()
    {
        Creature[] creatures = GameObject.FindObjectsOfType<Creature>();
        foreach (var creature in creatures)
        {
            creature.hp = 0;
        }
    }
}
