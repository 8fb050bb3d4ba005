/*
 * Runs a hold-to-charge skill that, when released, casts one of two other spells depending on how
 * long it was held. OnSpellStart plays the charge animation and starts the StartSpell coroutine.
 * That coroutine polls elapsed time every frame, spawns the charge visuals, and waits for isFired
 * to be set or for timeToFire to pass. On release it copies the chosen sub-spell's cooldown,
 * reports it, casts that sub-spell, removes a reflect-damage buff applied at the start and cleans
 * up. OnInterrupt undoes the same buff and visuals and stops the coroutine, so either path ends
 * the charge.
 */
using UnityEngine;
using System.Collections;
using msg;

public class ShapedChargeSpell : NormalSpellBase
{
   public NormalSpellBase normalSpell;                            //普通技能

   public NormalSpellBase chargedSpell;                           //蓄力释放技能

   /// <summary>
   /// 蓄力状态动作名称
   /// </summary>
   public string chargeStateName = string.Empty;

   /// <summary>
   /// Flash effect spawned once the charged state is reached; each instance is destroyed timeToFire
   /// seconds after it is created.
   /// </summary>
   public string ChargedStateEffectId;

   //蓄力释放
   public float timeToFire = 4.0f;

   //进入蓄力状态
   public float timeToChargedState = 2.0f;
 
   /// <summary>
   /// 蓄力特效
   /// </summary>
   public string ShapedChargeEffectId;

   /// <summary>
   /// 是否被触发
   /// </summary>
   [HideInInspector]
   public bool isFired = false;

   /// <summary>
   /// 是否在蓄力中,服务器点没有按下，但是本地按下时，用来判断是否释放这个特效
   /// </summary>
   [HideInInspector]
   public bool isCharging = false;

   /// <summary>
   /// Charge effect instance kept while charging; it is destroyed on release, on interrupt, when a
   /// new charge starts, or by DelayDestroy.
   /// </summary>
   GameObject objShapedChargeEffect;

   /// <summary>
   /// Optional effect applied to the caster when charging starts; if it is a
   /// SpellEffectReflectDamageBuff it is removed again on release or interrupt.
   /// </summary>
   public SpellEffectBase EffectOnCaster;

   public override void Init(GameUnit caster)
   {
       base.Init(caster);
       InitSpellEffectFormulaFloat(EffectOnCaster);
   }

   protected override void OnSpellStart()
   {
       // Puts the last cast time 100 seconds in the past while charging; it is set to the real
       // time only when the charge fires.
       lastCastTime = Time.time - 100;
       CrossFadeState(chargeStateName);
       StartCoroutine(StartSpell());
   }

   protected override void OnInterrupt()
   {
       if (EffectOnCaster != null)
       {
           // Only the reflect-damage buff is removed and reported as a skill break; other caster
           // effects are left running.
           if (EffectOnCaster is SpellEffectReflectDamageBuff)
           {
               SpellEffectReflectDamageBuff buff = EffectOnCaster as SpellEffectReflectDamageBuff;
               buff.DelCasterEffect(caster);

               MsgSkill msg = new MsgSkill();
               msg.CreateSkillBreak(caster.pid, skillentry);
               msg.SendMsg();
           }
       }
       Cleanup();

       if (objShapedChargeEffect != null)
           Destroy(objShapedChargeEffect);
       // Ends StartSpell and any pending DelayDestroy, so no sub-spell is cast after an interrupt.
       StopAllCoroutines();
   }

   IEnumerator StartSpell()
   {
       // Under automatic control for the active warrior the charge is released at once: the first
       // loop pass fires with isChargedState still false, so normalSpell is cast.
       if (FightMgr.autoObjectiveWorking && caster == FightMgr.Instance.activeWarrior)
       {
           isFired = true;
       }
       float startTime = Time.time;
       bool isChargedState = false;
       bool isCreateChargeEffect = false;
       // Cleared when the charge fires; a charge effect that finishes loading after that is
       // destroyed instead of kept.
       isCharging = true;

       if (objShapedChargeEffect != null)
           Destroy(objShapedChargeEffect);

       // The caster effect is applied and reported to the server before the loop starts, once per
       // charge.
       if (EffectOnCaster != null)
       {
           EffectOnCaster.DoEffect(caster,caster);

           MsgSkill.SendEffectBuff(caster.pid, this.skillentry, EffectOnCaster.id, null, 0);
       }

      // Polls once per frame; with the defaults the charge effect appears after 0.2 s, the flash
      // after 2 s, and the charge releases itself after 4 s unless isFired is set earlier.
      while (true)
       {
           //进入蓄力状态
           if (!isChargedState && Time.time - startTime > timeToChargedState)
           {
               isChargedState = true;
              
               if (!string.IsNullOrEmpty(ChargedStateEffectId)) //创建一个闪光特效
               {
                caster.specialEffectTarget.CreateEffect(ChargedStateEffectId, delegate(GameObject objEff)
                    {
                        Destroy(objEff, timeToFire);
                    });
               }
           }

           //创建蓄力特效
           if (!isCreateChargeEffect && Time.time - startTime > 0.2f)
           {
               isCreateChargeEffect = true;
               
               if (!string.IsNullOrEmpty(ShapedChargeEffectId)) //蓄力特效
               {
                caster.specialEffectTarget.CreateEffect(ShapedChargeEffectId, delegate(GameObject objEffect)
                    {
                        if (!isCharging)
                            Destroy(objEffect);
                        else
                        {
                            objShapedChargeEffect = objEffect;
                            StartCoroutine(DelayDestroy(objShapedChargeEffect));
                        }
                    });
               }
           }

           // Reaching timeToFire forces a charged release, even if isFired was never set.
           if (Time.time - startTime > timeToFire)
           {
               isFired = true;
               isChargedState = true;
           }

           //蓄力释放
           if (isFired)
           {
               if (objShapedChargeEffect != null)
                   Destroy(objShapedChargeEffect);

               lastCastTime = Time.time;
               // Example with the defaults: released at 1.5 s, isChargedState is false and
               // normalSpell is cast; released at 3 s it is true and chargedSpell is cast.
               if (isChargedState)
               {
                   // This spell takes on the cooldown of whichever sub-spell it casts.
                   cooldown = chargedSpell.cooldown;

                   if (caster.IsSelf())
                   {
                       MsgSkill msg = new MsgSkill();
                       // The cooldown is sent in milliseconds for both values, so 2.5 s becomes
                       // 2500.
                       msg.CreateSkillCDOrRemainChange(caster.pid, skillentry, (int)(cooldown * 1000), (int)(1000 * cooldown));
                       msg.SendMsg();
                   }

                   // When a PK battle controller exists, only the local player's caster casts the
                   // sub-spell; otherwise every caster does.
                   if (ControllerPKBattle.Instance == null || caster.IsSelf())
                   {
                       chargedSpell.Cast(curTarget);
                   }
               }
               else
               {
                   cooldown = normalSpell.cooldown;

                   if (caster.IsSelf())
                   {
                       MsgSkill msg = new MsgSkill();
                       msg.CreateSkillCDOrRemainChange(caster.pid, skillentry, (int)(cooldown * 1000), (int)(1000 * cooldown));
                       msg.SendMsg();
                   }
                   if (ControllerPKBattle.Instance == null || caster.IsSelf())
                   {
                       normalSpell.Cast(curTarget);
                   }
               }
               isFired = false;
               isCharging = false;
               if (EffectOnCaster != null)
               {
                   if (EffectOnCaster is SpellEffectReflectDamageBuff)
                   {
                       SpellEffectReflectDamageBuff buff = EffectOnCaster as SpellEffectReflectDamageBuff;
                       buff.DelCasterEffect(caster);

                       MsgSkill msg = new MsgSkill();
                       msg.CreateSkillBreak(caster.pid,skillentry);
                       msg.SendMsg();
                   }
               }

               Cleanup();
               // Leaves the coroutine after a single release.
               break;
           }
           yield return null;
       }

    }


   /// <summary>
   /// Destroys the charge effect timeToFire seconds after it was created if no release or interrupt
   /// removed it first; the null check covers an object already destroyed.
   /// </summary>
   IEnumerator DelayDestroy(GameObject obj)
   {
       yield return new WaitForSeconds(timeToFire);
       if(obj != null)
       Destroy(obj);
   }


   /// <summary>
   /// Every target counts as in range, so charging never waits on distance.
   /// </summary>
   public override bool IsTargetInRange(GameUnit target)
   {
       return true;
   }


   /// <summary>
   /// Keeps the given unit if it is a living enemy, otherwise falls back to the nearest enemy
   /// within MAX_SEARCH_TARGET_RANGE.
   /// </summary>
   public override GameUnit SelectTarget(GameUnit tint)
   {
       if (tint != null && GameUnit.IsEnemy(caster, tint) && tint.isDead == false)
       {
           return tint;
       }
       else
       {
           return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
       }
   }

   public override void OnShowWarning()
   {    
   }

   /// <summary>
   /// These hit hooks are empty, so this spell deals nothing itself; only the sub-spell it casts
   /// does.
   /// </summary>
   protected override void OnHitTarget()
   {
   }

   protected override void OnHitBackTarget(float v)
   {
   } 

   protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
   {
   }

   protected override void OnHitForward(float v)
   {
   }

   protected override void OnHitBack(float v)
   {
   }

}
