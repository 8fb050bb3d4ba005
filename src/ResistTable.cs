/*
 * Copies inspector-set resistance flags onto the GameUnit on the same object when it starts.
 */
using UnityEngine;
/// <summary>
/// 怪物的免抗性配置请使用ResistTable而不要直接编辑GameUnit上的相关字段
/// </summary>
/// 
public class ResistTable : MonoBehaviour
{
    public bool hitback = false;       // 击退
    public bool stun = false;          // 击晕
    public bool frozen = false;        // 冰冻
    public bool entangling = false;    // 缠绕
    public bool silence = false;       // 沉默
    public bool disorient = false;     // 迷失
    public bool crit = false;          // 暴击
    public bool run = false;
    public bool damage = false;        // 伤害
    public bool highlighteffect = false;        // 高亮
    public bool behitdelay = false; //命中延时
    public bool taunt = false;//挑衅

    void Start()
    {
        // Needs a GameUnit on the same object; without one, the assignments below throw.
        GameUnit gameUnit = GetComponent<GameUnit>();

        // Each flag overwrites the unit's field, so false clears any resistance set earlier.
        gameUnit.resistHitback = hitback;
        gameUnit.resistStun = stun;
        gameUnit.resistFrozen = frozen;
        gameUnit.resistEntangling = entangling;
        gameUnit.resistSilence = silence;
        gameUnit.resistDisorient = disorient;
        gameUnit.resistRun = run;
        gameUnit.resistDamage = damage;
        gameUnit.highlighteffect = highlighteffect;
        gameUnit.resistbehitdelay = behitdelay;
        gameUnit.resistTaunt = taunt;

        // Crit immunity is granted through AcquireImmuneToCrit; false leaves the unit unchanged.
        if (crit)
        {
            gameUnit.AcquireImmuneToCrit();
        }
    }

}
