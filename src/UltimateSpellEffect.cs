/*
 * Keeps this component alive only as long as its target stays in ultimate speed. Each frame it
 * checks the target and removes itself once the target is gone or has left that state. If the
 * timer armed in Awake runs out first, it ends the target's ultimate speed itself. Destroy(this)
 * removes just this component, not the GameObject.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;

/// <summary>
/// 放大招特效，给目标加一些pp系统、粒子系统的速度控制
/// </summary>
public class UltimateSpellEffect : MonoBehaviour
{
  Func<GameUnit> targetRefGetter;

  CTimer tEndCheck = new CTimer();
  public static int UltimateSpellRef = 0;

  public GameUnit target
  {
    // The target is always read through the stored getter, so it reports null when never assigned
    // and otherwise whatever the getter returns at that moment.
    get { return targetRefGetter == null ? null : targetRefGetter.Invoke(); }
    set { targetRefGetter = (value == null) ? null : value.MakeSafeRef(); }
  }

  void Awake()
  {
    tEndCheck.StartUp(5);//5秒钟检测
  }

  void Start()
  {
  }

  void OnDestroy()
  {
  }

  //在Update中检索target的inUltimateSpeed是否解除了，从而决定自己是否可以自动销毁
  void Update()
  {
    if (target == null || target.inUltimateSpeed == false)
    {
      Destroy(this);
      return;
    }
    else
    {
      if (tEndCheck.IsActive() && tEndCheck.IsTimeOut())
      {
        //控制失效
        target.EndUltimateSpeed();
        tEndCheck.Clear();
        Destroy(this);
        return;
      }
    }
  }

  void SetParticleSystemSpeed(bool bReset)
  {
    //按大招速度调整所有粒子系统播放速度
    float speed = GameUnit.ULTIMATE_SPEED;
    if (bReset)
      speed = 1f / speed;
    var pss = gameObject.GetComponentsInChildren<ParticleSystem>();
    foreach (var ps in pss)
    {
      ps.playbackSpeed *= speed;
    }
  }

  void SetEffectSpeed(bool bReset)
  {
    //所有武器拖尾是否忽略时间缩放
    var wts = gameObject.GetComponentsInChildren<WeaponTrail>();
    foreach (var wt in wts)
    {
      wt.ignoreTimeScale = !bReset;
    }

    //所有材质动画是否忽略时间缩放
    var tus = gameObject.GetComponentsInChildren<TweenMaterial>();
    foreach (var tu in tus)
    {
      tu.ignoreTimeScale = !bReset;
    }
  }
}
