/*
 * Spawns particle effects and weapon trails on this unit through EffectCreator, and shakes the
 * main camera. An effect is given either as an effect id and attach point or as an event string
 * like "id;point;seconds". Each spawn passes through a wrapper callback that adjusts the new
 * effect before the caller's callback runs: it scales particles to animator speed, mirrors the
 * effect, or fixes its lifetime. PK battles that hide effects drop some spawns before they start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * 用于在某个GameObject上创建技能相关特效
 *
 **/
public class SpecialEffectTarget : MonoBehaviour
{
  /**
   * 如果未指定，那么在Awake函数中从自身GameObject上获取GameUnit
   **/
  [HideInInspector]
  public GameUnit caster;
  public bool enableCameraVibration = true;

  /// <summary>
  /// caster must be set by the time an effect is created, since the speed-scaling wrappers read
  /// caster.animator without a null check.
  /// </summary>
  void Awake()
  {
    if (null == caster)
      caster = gameObject.GetComponent<GameUnit>();
  }

  public void CreateEffect(int effectId, string bp = "", Action<GameObject> onEffCreated = null)
  {
    Action<GameObject> onEffCreatedInner = delegate (GameObject effect)
    {
        // Scales only when animator speed differs from 1, so effects keep pace with a slowed or
        // sped-up animation: speed 1.5 turns a particle playback speed of 1 into 1.5.
        if (null != caster.animator && (caster.animator.speed > 1f || caster.animator.speed < 1f))
        {
            var pss = effect.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                ps.playbackSpeed *= caster.animator.speed;
            }
        }
        if (null != onEffCreated)
            onEffCreated(effect);
    };
    EffectCreator.CreateEffectAt(effectId, transform, bp, onEffCreatedInner);
  }

  /// <summary>
  /// Spawns at the given position and angle rather than at this transform.
  /// </summary>
  public void CreateEffect(int effectId, Vector3 pos, Vector3 angle, Action<GameObject> onEffCreated = null)
  {
    Action<GameObject> onEffCreatedInner = delegate (GameObject effect)
    {
        if (null != caster.animator && (caster.animator.speed > 1f || caster.animator.speed < 1f))
        {
            var pss = effect.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                ps.playbackSpeed *= caster.animator.speed;
            }
        }
        if (null != onEffCreated)
            onEffCreated(effect);
    };
    EffectCreator.CreateEffectAt(effectId, pos, angle, onEffCreatedInner);
  }

  public void CreateMirrorEffect(int effectId, string bp = "", Action<GameObject> onEffCreated = null)
  {
    // Dropped whenever a PK battle hides effects, whichever side the caster is on.
    if (ControllerPKBattle.Instance != null && ControllerPKBattle.Instance.isHideEffect)
    {
        return;
    }
    Action<GameObject> onEffCreatedInner = delegate (GameObject effect)
    {
        // Only effects carrying a ParticleScalerMirror are flipped for a mirrored caster, by
        // activating it and turning the effect 180 degrees about its local y axis.
        if (null != caster && caster.isMirrored)
        {
            var psm = effect.GetComponent<ParticleScalerMirror>();
            if (null != psm)
            {
                psm.Activate();
                var localAngles = effect.transform.localEulerAngles;
                localAngles.y += 180;
                effect.transform.localEulerAngles = localAngles;
            }
        }
        if (null != onEffCreated)
            onEffCreated(effect);
    };
    EffectCreator.CreateEffectAt(effectId, transform, bp, onEffCreatedInner);
  }

  public void CreateWeaponTrail(int effectId, string bp, float during, Action<GameObject> onEffCreated = null)
  {
    Action<GameObject> onEffCreatedInner = delegate (GameObject effect)
    {
        var caster = gameObject.GetComponent<GameUnit>();
        if (caster != null && caster.inUltimateSpeed)
        {
        }

        if (null != onEffCreated)
            onEffCreated(effect);
    };
    EffectCreator.CreateWeaponTrail(effectId, transform, bp, during, onEffCreatedInner);
  }

  //用描述字符串"特效id;挂点名"来创建效果
  public void CreateEffect(string param, Action<GameObject> onEffCreated = null)
  {
    // With effects hidden in a PK battle, a Warrior owned by a player other than the active
    // warrior's gets nothing; other casters are unaffected.
    if (null != ControllerPKBattle.Instance && ControllerPKBattle.Instance.isHideEffect && caster is Warrior)
    {
        var warrior = caster as Warrior;
        if (FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard.player.pid != warrior.warriorCard.player.pid)
        {
            return;
        }
    }
    // "12;hand" gives id 12 at point "hand"; "12" alone leaves the point empty; extra parts are
    // ignored.
    var queue = new Queue<string>(param.Split(';'));
    if (queue.Count < 1)
    {
        Debug.LogWarning("CreateEffect with para failed: invalid para " + param);
        return;
    }

    var para1 = -1;
    var para2 = string.Empty;
    // A non-numeric id makes TryParse write 0, which the check below turns into no effect.
    int.TryParse(queue.Dequeue().Trim(), out para1);
    if (queue.Count > 0)
    {
        para2 = queue.Dequeue().Trim();
    }

    if (para1 <= 0)
        return;
    CreateEffect(para1, para2, onEffCreated);
  }

  //创建效果，带共同管理事件
  public void CreateEffectEvt(string param)
  {
    if (null != ControllerPKBattle.Instance && ControllerPKBattle.Instance.isHideEffect && caster is Warrior)
    {
        var warrior = caster as Warrior;
        if (FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard.player.pid != warrior.warriorCard.player.pid)
        {
            return;
        }
    }
    var queue = new Queue<string>(param.Split(';'));
    if (queue.Count < 1)
    {
        Debug.LogWarning("CreateEffect with para failed: invalid para " + param);
        return;
    }

    var para1 = -1;
    var para2 = string.Empty;
    float para3 = -1f;
    int.TryParse(queue.Dequeue().Trim(), out para1);
    if (queue.Count > 0)
    {
        para2 = queue.Dequeue().Trim();
    }

    if (queue.Count > 0)
    {
        // "30;hand;2.5" gives the effect a 2.5 second lifetime; a missing or unparsable third part
        // leaves para3 at or below 0, which keeps the prefab's own timing.
        float.TryParse(queue.Dequeue().Trim(), out para3);
    }

    CreateEffect(para1, para2, delegate (GameObject effect)
    {
        var ead = effect.GetComponent<EffectAutoDestruct>();
        // Only effects whose root EffectAutoDestruct allows breaking are recorded in
        // caster.listSkillEffect.
        if (null != ead && ead.enableBreak)
        {
            caster.listSkillEffect.Add(effect);
        }

        // A positive lifetime replaces all EffectAutoDestruct timing in the hierarchy with one
        // lifetime on the root, adding the component when it is missing.
        if (para3 > 0)
        {
            // 禁用原先的EffectAutoDestruct脚本
            var eads = effect.GetComponentsInChildren<EffectAutoDestruct>();
            for (int i = 0; i < eads.Length; i++)
                eads[i].enabled = false;
            // 修改原有组件或添加EffectAutoDestructComponent，来确定特效销毁时间
            if (ead == null)
                ead = effect.AddComponent<EffectAutoDestruct>();
            if (ead != null)
            {
                ead.enabled = true;
                ead.lifetime = para3;
            }
        }

        if (null != caster && caster.isMirrored)
        {
            var psm = effect.GetComponent<ParticleScalerMirror>();
            if (null != psm)
            {
                psm.Activate();
                var localAngles = effect.transform.localEulerAngles;
                localAngles.y += 180;
                effect.transform.localEulerAngles = localAngles;
            }
        }
    });
  }

  //创建特效tail，带共同管理事件
  public void CreateWeaponTrailEvt(string param)
  {
    var queue = new Queue<string>(param.Split(';'));
    if (queue.Count < 3)
    {
        Debug.LogWarning("CreateWeaponTrail with para failed: invalid para " + param);
        return;
    }

    var para1 = -1;
    var para2 = string.Empty;
    var para3 = 0.1f;
    int.TryParse(queue.Dequeue().Trim(), out para1);
    if (queue.Count > 0)
    {
        para2 = queue.Dequeue().Trim();
    }

    // An unparsable duration becomes 0, because TryParse overwrites the 0.1 default.
    float.TryParse(queue.Dequeue().Trim(), out para3);

    CreateWeaponTrail(para1, para2, para3);
  }

  public void VibrateCamera(string vibrationName)
  {
    if (!enableCameraVibration)
      return;
    // Never shakes in PK battles or on LevelGuardScript stages with isTDStage set.
    if (ControllerPKBattle.Instance != null)
        return;
    if(LevelScript.Instance != null)
    {
        var g = LevelScript.Instance as LevelGuardScript;
        if (g != null && g.isTDStage)
            return;
    }
    CameraVibrationHelper.Vibrate(Camera.main, vibrationName);
  }

  public void VibrateCameraOnHitTarget(string vibrationName)
  {
    // Shakes only while caster.isHitTarget is set; PK battles and guard stages don't suppress this
    // one.
    if (!caster.isHitTarget)
      return;
    if (!enableCameraVibration)
      return;
    CameraVibrationHelper.Vibrate(Camera.main, vibrationName);
  }

}
