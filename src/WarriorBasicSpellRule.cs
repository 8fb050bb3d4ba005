/*
 * Drives a warrior's spell choice through a combo chain over spells and a rare-spell meter.
 * mLinkSkill holds the current chain step and fLastLinkTime the time of the last step. A gap of
 * more than 1.5 seconds restarts the chain, and in chains of five or more spells steps 3 and 4 are
 * finishers chosen by coin flip. SelectAutoSpell (SelectAutoSpell2 when isUseNewRule is set) mixes
 * chain steps with mSpellFilter spells, and SelectNormalSpell runs the chain alone. The
 * target-based SelectSpell switches to rareSpells once the meter fills, and every method returns
 * indices into caster.normalSpells.
 */
using System.Collections.Generic;
using UnityEngine;

public class WarriorBasicSpellRule : SpellCastRuleBase
{
    /// <summary>
    /// Combo chain in order: index i is chain step i, and entries 3 and 4 act as alternative
    /// finishers when there are at least five.
    /// </summary>
    public NormalSpellBase[]    spells;
    /// <summary>
    /// Drawn from only by the target-based SelectSpell once the rare meter is full.
    /// </summary>
    public NormalSpellBase[]    rareSpells;

    /// <summary>
    /// Source of slot, ultimate and escape spells for the auto selectors. With null,
    /// SelectAutoSpell only starts chains and SelectAutoSpell2 considers only chain spells.
    /// </summary>
    [HideInInspector]
    public SpellFilter mSpellFilter = null;

    /// <summary>
    /// triggerRareValue grows by 20 to 29 per counted basic pick, so it reaches 100 after four or
    /// five picks (4 × 29 = 116, 5 × 20 = 100). The next target-based SelectSpell then draws from
    /// rareSpells.
    /// </summary>
    private float triggerRareThreshold = 100;
    private float triggerRareValue = 0;

    /// <summary>
    /// Current chain step as an index into spells, -1 before the first step. Every selector shares
    /// it, so mixing selectors continues one chain.
    /// </summary>
    private int mLinkSkill = -1;
    private List<NormalSpellBase> list_skill = new List<NormalSpellBase>();
    /// <summary>
    /// Time.time of the last chain step, compared against 1.5 seconds to decide whether the chain
    /// lapsed.
    /// </summary>
    private float fLastLinkTime = 0;

    private List<NormalSpellBase> availableSpell = new List<NormalSpellBase>();
    /// <summary>
    /// Indices into spells of the non-null chain spells off cooldown, rebuilt by SelectAutoSpell2
    /// and SelectNormalSpell.
    /// </summary>
    private List<int> availbleNormalSpell = new List<int>();
    public bool isUseNewRule = false;
    /// <summary>
    /// Whether a chain is in progress for the auto and normal selectors. The caster-only
    /// SelectSpell does not read it.
    /// </summary>
    private bool bLinkStart = false;
    /// <summary>
    /// Advances the chain one step per call. It waits while the current step is still processing or
    /// the caster's normal cooldown timer runs, restarts at step 0 after a gap of more than 1.5
    /// seconds, and wraps after the last spell.
    /// </summary>
    public override int SelectSpell(GameUnit caster)
    {
        if(mLinkSkill >= 0 && spells[mLinkSkill].isProcessing)
        {
            return -1;
        }

        if( caster.tNormalColdTime.IsActive() && !caster.tNormalColdTime.IsTimeOut())
        {
            return -1;
        }

        if (mLinkSkill < 0)
        {
            mLinkSkill = 0;
        }
        else
        {
            // Example: steps at t=10.0 and t=11.2 continue to the next spell, while a call at
            // t=13.0 goes back to step 0.
            if (Time.time - fLastLinkTime > 1.5f)
            {
                mLinkSkill = 0;
            }
            else
            {
                if (mLinkSkill < spells.Length - 1)
                {
                    mLinkSkill++;
                }
                else
                {
                    mLinkSkill = 0;
                }
            }
        }
        
        fLastLinkTime = Time.time;

        // Step 3 becomes a coin flip between spells 3 and 4. Any higher step, reached by advancing
        // past a finisher, resets to 0, so after a finisher the chain restarts at spells[0].
        if (mLinkSkill >= 3 && spells.Length >= 5)
        {
            if (mLinkSkill > 3)
            {
                mLinkSkill = 0;
                return caster.normalSpells.IndexOf(spells[mLinkSkill]);
            }

            mLinkSkill = Random.Range(0, 100) >= 50 ? 4 : 3;
            return caster.normalSpells.IndexOf(spells[mLinkSkill]);
        }
        else
        {
            return caster.normalSpells.IndexOf(spells[mLinkSkill]);            
        }

    }

    /// <summary>
    /// Refreshes the 1.5-second window whenever an auto spell fires, keeping the chain alive.
    /// </summary>
    public override void OnAutoSpellFire(GameUnit caster)
    {
        fLastLinkTime = Time.time;
    }

    /// <summary>
    /// Older auto rule. An active chain inside its 1.5-second window continues. Otherwise, with no
    /// filter or no normal spells in it, a chain starts. Else a 40% roll starts a chain when the
    /// normal cooldown is over, and the rest picks a random ready slot or permitted ultimate at or
    /// below the caster's level.
    /// </summary>
    public override int SelectAutoSpell(GameUnit caster)
    {
        if (isUseNewRule) return SelectAutoSpell2(caster);

        if (bLinkStart)
        {
            if (Time.time - fLastLinkTime < 1.5f)
            {
                if (mLinkSkill < 0)
                {
                    mLinkSkill = 0;
                    fLastLinkTime = Time.time;
                    return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                }
                else if (mLinkSkill + 1 < spells.Length)
                {
                    // With five or more spells, the step after 2 ends the chain on a random
                    // finisher, 3 or 4, and resets mLinkSkill to 0. Shorter chains just advance.
                    if (mLinkSkill + 1 >= 3)
                    {
                        if (spells.Length >= 5)
                        {
                            int index = Random.Range(0, 100) >= 50 ? 4 : 3;
                            bLinkStart = false;
                            mLinkSkill = 0;
                            return caster.normalSpells.IndexOf(spells[index]);
                        }
                        else
                        {
                            mLinkSkill++;
                            fLastLinkTime = Time.time;
                            return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                        }
                    }
                    else
                    {
                        mLinkSkill++;
                        fLastLinkTime = Time.time;
                        return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                    }
                }
                else
                {
                    // Past the last spell the chain ends, and control falls through to a fresh
                    // choice below.
                    mLinkSkill = 0;
                    bLinkStart = false;
                }
            }
            else
            {
                // The gap was too long, so the chain ends and the fresh choice below runs.
                fLastLinkTime = Time.time;
                mLinkSkill = 0;
                bLinkStart = false;
            }
        }

        if (mSpellFilter == null)
        {
            bLinkStart = true;
            mLinkSkill = 0;
            return caster.normalSpells.IndexOf(spells[mLinkSkill]);
        }

        if (mSpellFilter.GetNormalSpellNum() <= 0)
        {
            bLinkStart = true;
            mLinkSkill = 0;
            return mLinkSkill; //普攻冷却时 会返回-1 然后AI会回到service模式 这里强行修改一下返回
        }

        // nIndex below 40 is a 40% chance over 0 to 99, and on that roll a new chain starts
        // instead of a slot spell.
        int nIndex = Random.Range(0, 100);

        bool normalCoolTime = false;

        if( caster.tNormalColdTime.IsActive() && !caster.tNormalColdTime.IsTimeOut())
        {
                normalCoolTime = true;
        }

            if( nIndex < 40 && !normalCoolTime)
            {
                bLinkStart = true;
                mLinkSkill = 0;
                fLastLinkTime = Time.time;
                return caster.normalSpells.IndexOf(spells[mLinkSkill]);
            }

        List<NormalSpellBase> availableSpell = new List<NormalSpellBase>();

        if (mSpellFilter.slot0 != null)
        {
            if (!mSpellFilter.slot0.IsCooling())
                availableSpell.Add(mSpellFilter.slot0);
        }
        if (mSpellFilter.slot1 != null)
        {
            if (!mSpellFilter.slot1.IsCooling())
                availableSpell.Add(mSpellFilter.slot1);
        }
        if (mSpellFilter.slot2 != null)
        {
            if (!mSpellFilter.slot2.IsCooling())
                availableSpell.Add(mSpellFilter.slot2);
        }
        if (mSpellFilter.ultimateSpell != null)
        {
            if (!mSpellFilter.ultimateSpell.IsCooling())
            {
                // The ultimate is offered only to a caster with isControlled set, or while a
                // ControllerPvP3 instance exists.
                if (caster.isControlled || ControllerPvP3.Instance != null)
                {
                    availableSpell.Add(mSpellFilter.ultimateSpell);
                }
            }
        }

        // Nothing from the filter is ready, so a chain starts if the normal cooldown allows, else
        // nothing is cast.
        if (availableSpell.Count == 0)
        {
            if(!normalCoolTime)
            {
                bLinkStart = true;
                mLinkSkill = 0;
                fLastLinkTime = Time.time;
                return caster.normalSpells.IndexOf(spells[mLinkSkill]);
            }
            else
            {
                return -1;
            }

        }

        // This runs after the empty check, so if the level filter removes every spell the method
        // returns -1 rather than starting a chain. Iterating backwards keeps RemoveAt from
        // skipping entries.
        for (int i = availableSpell.Count - 1; i >= 0; i--)
        {
            if (availableSpell[i].skillneedlevel > caster.Level)
                availableSpell.RemoveAt(i);
        }
        list_skill.Clear();
        list_skill.AddRange(availableSpell);

        if (list_skill == null || list_skill.Count == 0)
        {
            return -1;
        }
        
        return caster.normalSpells.IndexOf(list_skill[Random.Range(0, list_skill.Count)]);
    }

    /// <summary>
    /// Newer auto rule. It pools ready filter spells with ready chain spells. The ultimate needs a
    /// controlled caster or a ControllerPvP3 or ControllerPvP4 instance, and the escape spell needs
    /// ControllerPvP4 and a Warrior with dodgePoint left. The chain runs when no filter spell is
    /// ready, a filter spell is used when no chain spell is, and otherwise a 40% roll restarts the
    /// chain.
    /// </summary>
    private int SelectAutoSpell2(GameUnit caster)
    {
        availableSpell.Clear();
        if (mSpellFilter != null)
        {
            if (mSpellFilter.slot0 != null)
            {
                if (!mSpellFilter.slot0.IsCooling())
                    availableSpell.Add(mSpellFilter.slot0);
            }
            if (mSpellFilter.slot1 != null)
            {
                if (!mSpellFilter.slot1.IsCooling())
                    availableSpell.Add(mSpellFilter.slot1);
            }
            if (mSpellFilter.slot2 != null)
            {
                if (!mSpellFilter.slot2.IsCooling())
                    availableSpell.Add(mSpellFilter.slot2);
            }
            if (mSpellFilter.ultimateSpell != null)
            {
                if (!mSpellFilter.ultimateSpell.IsCooling())
                {
                    if (caster.isControlled || ControllerPvP3.Instance != null || ControllerPvP4.Instance != null)
                    {
                        availableSpell.Add(mSpellFilter.ultimateSpell);
                    }
                }
            }
            if (ControllerPvP4.Instance != null && mSpellFilter != null && mSpellFilter.escapeSpell != null && caster is Warrior && ((Warrior)caster).dodgePoint > 0 )
            {
                availableSpell.Add(mSpellFilter.escapeSpell);
            }
        }

        // Level gating applies to filter spells only; chain spells are not level-checked here.
        for (int i = availableSpell.Count - 1; i >= 0; i--)
        {
            if (availableSpell[i].skillneedlevel > caster.Level)
                availableSpell.RemoveAt(i);
        }

        availbleNormalSpell.Clear();
        if(spells != null)
        {
            for( int i = 0; i < spells.Length; ++i)
            {
                if( spells[i] != null && !spells[i].IsCooling())
                    availbleNormalSpell.Add(i);
            }
        }

        if(availableSpell.Count == 0 && availbleNormalSpell.Count == 0)
        {
             return -1;
        }

        // The normal-attack timer blocks chain steps but not filter spells.
        bool normalCoolTime = caster.tNormalColdTime.IsActive() && !caster.tNormalColdTime.IsTimeOut();

        // Only chain spells are ready. An active chain takes its next step unless it lapsed, ran
        // past the end or hit a cooling step, and each of those restarts from the first ready
        // chain spell. Example: spells[0] cooling and spells[1] ready give availbleNormalSpell[0]
        // = 1, so a restart casts spells[1].
        if (availableSpell.Count == 0 && spells != null)
        {
            if (normalCoolTime) return -1;

            if(bLinkStart)
            {
                if (Time.time - fLastLinkTime > 1.5f)
                {
                    bLinkStart = false;
                    fLastLinkTime = Time.time;
                    mLinkSkill = availbleNormalSpell[0];
                    return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                }
                // 玩家技能链，最多4段技能(10.20调整为5段，前三段相同，最后两段随机)。
                if(mLinkSkill+1 >= spells.Length)
                {
                    bLinkStart = false;
                    fLastLinkTime = Time.time;
                    mLinkSkill = availbleNormalSpell[0];
                    return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                }else
                {
                    mLinkSkill++;
                    if(spells[mLinkSkill].IsCooling())
                    {
                        bLinkStart = false;
                        fLastLinkTime = Time.time;
                        mLinkSkill = availbleNormalSpell[0];
                        return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                    }
                    // With five or more spells and both finishers ready, reaching step 3 casts
                    // spell 3 or 4 by coin flip and ends the chain. Otherwise step mLinkSkill is
                    // cast as is.
                    if (mLinkSkill >= 3 && spells.Length >= 5 && 
                        spells[3] != null && !spells[3].IsCooling() && 
                        spells[4] != null && !spells[4].IsCooling())
                    {
                        bLinkStart = false;
                        int index = Random.Range(0, 100) >= 50 ? 4 : 3;
                        mLinkSkill = 0;

                        fLastLinkTime = Time.time;
                        return caster.normalSpells.IndexOf(spells[index]);
                    }else
                    {
                        fLastLinkTime = Time.time;
                        return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                    }
                }
            }
            else 
            {
                // With no chain running, the first ready chain spell is cast without setting
                // bLinkStart, so the next call also starts from the first ready spell.
                mLinkSkill = availbleNormalSpell[0];
                fLastLinkTime = Time.time;
                return caster.normalSpells.IndexOf(spells[mLinkSkill]);
            }
        }
        else if(availbleNormalSpell.Count == 0)
        {
            return caster.normalSpells.IndexOf(availableSpell[Random.Range(0, availableSpell.Count)]);
        }

        int nIndex = Random.Range(0, 100);

        // Both pools have entries. A roll under 40 starts a chain when the normal cooldown allows,
        // and other rolls, plus every roll during cooldown, draw a random filter spell.
        if(nIndex < 40 && spells != null && !normalCoolTime)
        {
            bLinkStart = true;
            mLinkSkill = availbleNormalSpell[0];
            fLastLinkTime = Time.time;
            return caster.normalSpells.IndexOf(spells[mLinkSkill]);
        }else
        {
            int skill_index = Random.Range(0, availableSpell.Count);
            return caster.normalSpells.IndexOf(availableSpell[skill_index]);
        }
    }

    /// <summary>
    /// Same chain logic as the chain-only branch of SelectAutoSpell2, without filter spells. It
    /// returns -1 during the normal cooldown or when no chain spell is ready. bLinkStart is never
    /// set here, so the chain advances only after an auto selector has started it.
    /// </summary>
    public override int SelectNormalSpell(GameUnit caster)
    {
        availbleNormalSpell.Clear();
        if (spells != null)
        {
            for (int i = 0; i < spells.Length; ++i)
            {
                if (spells[i] != null && !spells[i].IsCooling())
                    availbleNormalSpell.Add(i);
            }
        }

        if (availbleNormalSpell.Count == 0)
        {
            return -1;
        }

        bool normalCoolTime = caster.tNormalColdTime.IsActive() && !caster.tNormalColdTime.IsTimeOut();
        if (spells != null)
        {
            if (normalCoolTime) return -1;

            if (bLinkStart)
            {
                if (Time.time - fLastLinkTime > 1.5f)
                {
                    bLinkStart = false;
                    fLastLinkTime = Time.time;
                    mLinkSkill = availbleNormalSpell[0];
                    return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                }
                // 玩家技能链，最多4段技能(10.20调整为5段，前三段相同，最后两段随机)。
                if (mLinkSkill + 1 >= spells.Length)
                {
                    bLinkStart = false;
                    fLastLinkTime = Time.time;
                    mLinkSkill = availbleNormalSpell[0];
                    return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                }
                else
                {
                    mLinkSkill++;
                    if (spells[mLinkSkill].IsCooling())
                    {
                        bLinkStart = false;
                        fLastLinkTime = Time.time;
                        mLinkSkill = availbleNormalSpell[0];
                        return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                    }
                    if (mLinkSkill >= 3 && spells.Length >= 5 &&
                        spells[3] != null && !spells[3].IsCooling() &&
                        spells[4] != null && !spells[4].IsCooling())
                    {
                        bLinkStart = false;
                        int index = Random.Range(0, 100) >= 50 ? 4 : 3;
                        mLinkSkill = 0;

                        fLastLinkTime = Time.time;
                        return caster.normalSpells.IndexOf(spells[index]);
                    }
                    else
                    {
                        fLastLinkTime = Time.time;
                        return caster.normalSpells.IndexOf(spells[mLinkSkill]);
                    }
                }
            }
            else
            {
                mLinkSkill = availbleNormalSpell[0];
                fLastLinkTime = Time.time;
                return caster.normalSpells.IndexOf(spells[mLinkSkill]);
            }
        }

        return -1;
    }

    /// <summary>
    /// Switches pools by the rare meter. Below the threshold it picks a random ready basic spell
    /// from spells that targets the given unit and raises the meter. At or above the threshold it
    /// draws the same way from rareSpells and resets the meter, including when none qualify.
    /// </summary>
    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        if(triggerRareValue<triggerRareThreshold)
        {
            // 普通技能匹配
            List<NormalSpellBase> list = new List<NormalSpellBase>();
            for(int i=0; i<spells.Length; i++)
            {
                NormalSpellBase spell = spells[i];
                if (!spell || !spell.isBasicSpell)
                    continue;
                // 检查冷却
                if (spell.IsCooling())
                    continue;
                GameUnit sel = spell.SelectTarget(target);
                if (sel == null)
                    continue;
                if (sel == target)
                {
                    list.Add(spell);
                }
            }
            if(list.Count==0)
                return -1;
            NormalSpellBase selected=list[Random.Range(0, list.Count)];
            int castNIndx=caster.normalSpells.IndexOf(selected);
            // The meter grows only when the pick is in caster.normalSpells, so a pick mapping to
            // -1 does not count.
            if(castNIndx!=-1)
                triggerRareValue+=Random.Range(20, 30);
            return castNIndx;
        }
        else
        {
            // 高级技能匹配
            List<NormalSpellBase> list = new List<NormalSpellBase>();
            for(int i=0; i<rareSpells.Length; i++)
            {
                NormalSpellBase spell = rareSpells[i];
                if (!spell || !spell.isBasicSpell)
                    continue;
                // 检查冷却
                if (spell.IsCooling())
                    continue;
                GameUnit sel = spell.SelectTarget(target);
                if (sel == null)
                    continue;
                if (sel == target)
                {
                    list.Add(spell);
                }
            }
            if(list.Count==0)
            {
                // Resetting here sends the next call back to basic spells.
                triggerRareValue=0;
                return -1;
            }
            NormalSpellBase selected=list[Random.Range(0, list.Count)];
            int castNIndx=caster.normalSpells.IndexOf(selected);
            if(castNIndx!=-1)
                triggerRareValue=0;
            return castNIndx;
        }

    }

    /// <summary>
    /// Checks basic spells from both pools, including those on cooldown, and fails at the first
    /// target-matching one that is out of range.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool ret = true;
        List<NormalSpellBase> ss=new List<NormalSpellBase>();
        ss.AddRange(spells);
        ss.AddRange(rareSpells);

        for (int i = 0; i < ss.Count; i++)
        {
            NormalSpellBase spell = ss[i];
            if (!spell || !spell.isBasicSpell)
                continue;
            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;
            if (sel != target)
                continue;

            if (!spell.IsTargetInRange(target))
            {
                ret = false;
                break;
            }
        }

        return ret;
    }

    public void UpdateSpellFromFilter(SpellFilter filter)
    {
        if (filter == null)
            return;
    }
}
