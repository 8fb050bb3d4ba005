/*
 * Puts a damage-over-time buff on a target. DoEffect skips invisible enemies unless
 * ignoreInvisible is set. It also refuses a second copy from the same source and effect id. It
 * then adds a GenericPeriodicBuff whose tick callback deals damage. Damage per tick is either a
 * share of the target's max HP or baseAmount plus the source's damage times dmgRatio. SetContext
 * hands the four formula fields the parser their values are read against.
 */
using UnityEngine;
using System;



/// <summary>
/// 周期伤害buff
/// </summary>
public class SpellEffectPeriodicDamageBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 5f;
    /// <summary>伤害周期（秒）</summary>
    public FormulaFloat dmgInterval = 0.5f;
    /// <summary>无状态时的伤害</summary>
    public FormulaFloat baseAmount = 0f;
    /// <summary>伤害系数</summary>
    public FormulaFloat dmgRatio = 1f;
    /// <summary>是否百分比伤害</summary>
    public bool isByPercent = false;
    /// <summary>是否纯粹（百分比）伤害</summary>
    public bool isPure = false;
    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效2</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;
    /// <summary>受击特效</summary>
    public int hurtEffectId = 0;
    /// <summary>是否对隐身生效</summary>
    public bool ignoreInvisible = false;

    /// <summary>
    /// Only the four formula-valued fields take the parser; the flags and effect ids are plain
    /// values.
    /// </summary>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
        dmgInterval.SetContext(context);
        baseAmount.SetContext(context);
        dmgRatio.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        // Skips only when all three hold: the target is invisible, the effect does not ignore
        // invisibility, and the pair are valid enemies. Allies and visible targets always pass.
        if (effectTarget.invisible && !ignoreInvisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        // The key combines the source name, the type name and the effect id. For example, source
        // "A" with id 3 gives "ASpellEffectPeriodicDamageBuff3", so each source holds at most one
        // copy per effect id on a target.
        string strID = effectSource.name + "SpellEffectPeriodicDamageBuff" + id;
        // A repeat cast while the buff is alive is ignored rather than refreshing the buff.
        if (effectTarget.IsBuffExsit(strID))
            return;

        GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectSource);

        // Ticks read the source through this getter each time instead of using effectSource
        // directly.
        Func<GameUnit> sourceRefGetter = effectSource.MakeSafeRef();

        // Decided once at cast time, relative to the active warrior; every later tick uses this
        // captured value.
        bool isEnemy = GameUnit.IsEnemy(effectSource, FightMgr.Instance.activeWarrior);
        // Identifies the source kind for GetSaveEntryDamage. A creature or building gives its
        // entry number, and a warrior gives "warrior,<entry>,<pid>". Any other unit type leaves it
        // empty.
        string entry = string.Empty;
        if (effectSource != null) {
            if(effectSource is Creature) {
                Creature c = effectSource as Creature;
                if (c != null) {
                    entry = c.creatureEntry.ToString();
                }
            }else if(effectSource is LevelPvP2Building) {
                LevelPvP2Building c = effectSource as LevelPvP2Building;
                if (c != null) {
                    entry = c.buildingEntry.ToString();
                }
            }else if(effectSource is Warrior) {
                Warrior c = effectSource as Warrior;
                if (c != null) {
                    entry = "warrior," + c.warriorCard.entry + "," + c.warriorCard.pid;
                }
            }
        }

        // Tick callback for the buff. It always damages the captured effectTarget, whatever unit
        // is passed in as effected.
        Action<GameUnit, GameUnit, int> periodicRegister = (effected, source, index) => {
            // Ticks deal no damage on server type or on multiplayer and world boss levels, but the
            // buff still runs for its lifetime.
            if (isServerType)
                return;
            if (LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel())
                return;
            if (effectTarget != null) {
                // In percent mode, damage is maxHp × dmgRatio; for example, 1000 HP at 0.05 gives
                // 50 per tick. Pure mode sends it with HitResult.Pure through GetDamageByResult
                // instead of GetSaveEntryDamage.
                if (isByPercent) {
                    if (isPure) {
                        effectTarget.GetDamageByResult(sourceRefGetter(), effectTarget.maxHp * dmgRatio, HitResult.Pure);
                    } else {
                        HitResult hr;
                        effectTarget.GetSaveEntryDamage(isEnemy, entry, sourceRefGetter(), effectTarget.maxHp * dmgRatio, out hr, false, 1f, true);
                    }
                } else {
                    HitResult hr;
                    // In flat mode, damage is baseAmount plus the source's damage × dmgRatio, read
                    // at each tick. For example, 10 + 200 × 0.3 = 70.
                    effectTarget.GetSaveEntryDamage(isEnemy, entry, sourceRefGetter(), baseAmount + effectSource.damage * dmgRatio, out hr, false, 1f, true);
                }
            }
        };

        // Stored so the IsBuffExsit check above finds this buff on the next cast.
        buff.strID = strID;
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.ClearType = ClearType;
        // Lifetime and interval go in as formula values, together with the tick callback.
        buff.Init(lifetime, dmgInterval, periodicRegister, null, null);
    }
}
