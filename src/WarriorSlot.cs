/*
 * Keeps at most one warrior in a field slot and replaces a dead one with the next card from the
 * front of a shared queue. TrySpawnNext takes the card, retires the old body where it stood, and
 * loads the new warrior asynchronously. The inSpawning flag blocks a second load until the load
 * callback finishes its setup. IsDeadSlot reports the slot as finished only when nothing is
 * loading, no live warrior remains and the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WarriorSlot
{
    private Warrior _curWarrior;
    
    public Vector3 defaultPos;
    public Quaternion defaultRotation;
    
    public Action<Warrior> onSpawned;

    public Warrior curWarrior
    {
        get
        {
            return _curWarrior;
        }
    }
    
    /// <summary>
    /// Set before the async load and cleared inside its callback, so calls made during a load
    /// neither take a second card nor report the slot dead.
    /// </summary>
    private bool inSpawning;

    public void TrySpawnNext(List<WarriorCard> warriorQueue)
    {
        if(inSpawning)
        {
            return;
        }
        
        if(this._curWarrior != null && !this._curWarrior.isDead)
        {
            return; //怪兽还没死不用复活
        }

        if (warriorQueue.Count == 0)
        {
            return; //怪兽死了，队列为空，直接return
        }

        WarriorCard nextCard = warriorQueue[0];
        // The card leaves the caller's queue before loading starts, so this call changes the list
        // that was passed in.
        warriorQueue.RemoveAt(0); //成功召出，怪兽退出队伍

        Vector3 spawnPos = defaultPos;
        Quaternion spawnRotation = defaultRotation;
        
        bool firstWarriorThisSlot = true;
        
        // A replacement spawns at the old warrior's position and rotation, and the old body is
        // silenced and destroyed after 3 seconds rather than at once.
        if (_curWarrior != null)
        {
            spawnPos = _curWarrior.transform.position;
            spawnRotation = this._curWarrior.transform.rotation;
            
            firstWarriorThisSlot = false;
            
            _curWarrior.AcquireSilence();
            DelayDestroyGameObjectUtil.DelayDestroy(_curWarrior.gameObject, 3f);
            _curWarrior = null;
        }

        inSpawning = true;
        
        WarriorLoader.LoadWarriorAsync(
            nextCard, 
            spawnPos,
            spawnRotation,
            (warrior) =>
            {
                GameUnitCombatData combatData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(nextCard, 1);
                warrior.BindCombatData(combatData);  
                warrior.gameObject.AddMissingComponent<WarriorController>();

                SpellFilter spellFilter = warrior.spellFilter;

                // Only replacements get the prologue spell, never the first warrior in this slot.
                if (!firstWarriorThisSlot)
                {
                    if (spellFilter != null && spellFilter.prologueSpell != null)
                    {
                        warrior.GetWarriorController().SetSpell(spellFilter.prologueSpell);
                    }
                }
                            
                if (spellFilter != null)
                {
                    //初始化CD
                    System.Action<NormalSpellBase> init = (spell) => 
                    {
                        // Buff spells in any of the three spell slots start on a 2 second
                        // cooldown.
                        if (spell != null && spell.normalSpellType == NormalSpellType.Buff)
                        {
                            spell.SetCooldown(2f);
                        }
                    };
                    
                    init(spellFilter.slot0);
                    init(spellFilter.slot1);
                    init(spellFilter.slot2);
                }

                _curWarrior = warrior;

                //新的怪兽脚本
                warrior.GetWarriorController().ReplaceSpellCastRule<WarriorPvPAutoSpellRule>();

                inSpawning = false;

                warrior.EnablePassiveSpells();

                if(onSpawned != null)
                {
                    onSpawned(warrior);
                }
            }
        );
    }

    public bool IsDeadSlot(List<WarriorCard> warriorQueue)
    {
        if(inSpawning)
        {
            return false;
        }
        
        // A slot that never had a warrior also counts as dead once its queue is empty.
        if(curWarrior == null || (curWarrior != null && curWarrior.isDead))
        {
            if(warriorQueue.Count == 0)
            {
                return true;
            }
        }

        return false;
    }
}
