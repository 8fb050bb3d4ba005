/*
 * Stacking poison. The first hit adds a LayerPeriodicBuff tagged with markName. Later hits find
 * that buff through GetTargetBuff and raise its layer up to maxLayer, refreshing its time if
 * isFreshBuffTime is set. Each tick deals base damage scaled by (1 + layerRatio) to the power of
 * the current layer. The lookup matches markName only, so casts from any source sharing a markName
 * stack onto the same buff. That buff's tick still uses the values captured by the first cast.
 */
using UnityEngine;
using System;



/// <summary>
/// 累计伤害buff
/// </summary>
public class SpellEffectPoisonBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 5f;
    /// <summary>伤害周期（秒）</summary>
    public FormulaFloat dmgInterval = 0.5f;
    /// <summary>无状态时的伤害</summary>
    public FormulaFloat baseAmount = 0f;
    /// <summary>伤害系数</summary>
    public FormulaFloat dmgRatio = 1f;
    /// <summary>增幅系数</summary>
    public FormulaFloat layerRatio = 0.5f;
    /// <summary>最高层数</summary>
    public int maxLayer = 0;
    /// <summary>是否刷新时间</summary>
    public bool isFreshBuffTime = true;
    /// <summary>是否附加到来源</summary>
    public bool isAttachParent = false;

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
    /// layerRatio is the fifth formula bound here; the per-layer growth is read from it.
    /// </summary>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
        dmgInterval.SetContext(context);
        baseAmount.SetContext(context);
        dmgRatio.SetContext(context);
        layerRatio.SetContext(context);
    }

    /// <summary>
    /// 累计标记
    /// </summary>
    public string markName;
    /// <summary>
    /// The invisibility check is the same as for periodic damage; stacking is decided by the lookup
    /// below.
    /// </summary>
    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        if (effectTarget.invisible && !ignoreInvisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        // Null means no buff with this markName exists yet, so a fresh layered buff is built.
        LayerPeriodicBuff buff = GetTargetBuff(effectTarget);
        if (buff == null) {
            buff = effectTarget.AddBuff<LayerPeriodicBuff>(effectSource);

            // The source is captured through the getter for later ticks.
            Func<GameUnit> sourceRefGetter = effectSource.MakeSafeRef();

            bool isEnemy = GameUnit.IsEnemy(effectSource, FightMgr.Instance.activeWarrior);
            // Same entry scheme as the other damage effects: creature entry, building entry, or
            // "warrior,<entry>,<pid>".
            string entry = string.Empty;
            if (effectSource != null) {
                if (effectSource is Creature) {
                    Creature c = effectSource as Creature;
                    if (c != null) {
                        entry = c.creatureEntry.ToString();
                    }
                } else if (effectSource is LevelPvP2Building) {
                    LevelPvP2Building c = effectSource as LevelPvP2Building;
                    if (c != null) {
                        entry = c.buildingEntry.ToString();
                    }
                } else if (effectSource is Warrior) {
                    Warrior c = effectSource as Warrior;
                    if (c != null) {
                        entry = "warrior," + c.warriorCard.entry + "," + c.warriorCard.pid;
                    }
                }
            }

            // The tick receives the buff itself, so the damage uses its layer at that moment.
            Action<GameUnit, GameUnit, LayerPeriodicBuff> periodicRegister = (effected, source, buff1) => {
                // When attached to the source, a missing or dead source marks the buff expired.
                // This tick still goes on to deal its damage.
                if (isAttachParent) {
                    if (source == null || source.isDead) {
                        buff1.markAsExpired = true;
                    }
                }
                // No damage on multiplayer or world boss levels; unlike periodic damage, there is
                // no isServerType check.
                if (LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel())
                    return;
                HitResult hr;
                // For example, base 10, source damage 100, ratio 1, layerRatio 0.5 and layer 2
                // give 110 × 1.5² = 247.5.
                float dmgAmount = (baseAmount + effectSource.damage * dmgRatio) * Mathf.Pow(1 + layerRatio.floatValue, buff1.layer);
                effectTarget.GetSaveEntryDamage(isEnemy, entry, sourceRefGetter(), dmgAmount, out hr, true, 1f, false);
            };


            buff.appearEffectId = appearEffectId;
            buff.effectId = effectId;
            buff.effectId2 = effectId2;
            buff.disappearEffectId = disappearEffectId;
            buff.ClearType = ClearType;
            // markName and maxLayer go to the buff, so GetTargetBuff can find it later.
            buff.Init(lifetime, dmgInterval, markName, maxLayer, periodicRegister, null, null);
        } else {
            // At or above maxLayer, a hit neither stacks nor refreshes. With the default maxLayer
            // of 0, a buff at layer 0 or more never stacks.
            if (buff.layer >= maxLayer)
                return;

            if (isFreshBuffTime) {
                buff.ToNextLayerWithFreshTime();
            } else {
                buff.ToNextLayer();
            }
        }
    }

    /// <summary>
    /// Scans every LayerPeriodicBuff on the target's GameObject and returns the first whose
    /// markName equals this effect's. It returns null when none matches.
    /// </summary>
    LayerPeriodicBuff GetTargetBuff(GameUnit effectTarget) {
        var buffs = effectTarget.GetComponents<LayerPeriodicBuff>();
        for(int i = 0; i < buffs.Length; ++i) {
            if(buffs[i].markName == markName) {
                return buffs[i];
            }
        }
        return null;
    }
}
