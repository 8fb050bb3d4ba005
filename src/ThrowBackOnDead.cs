/*
 * Remembers the last unit that damaged this one. When OnDead runs and the unit is dead, it knocks
 * the unit back from that source with probability chance, using time seconds and dist distance.
 */
using UnityEngine;

/// <summary>
/// 单位死亡时，按几率被最后伤害它的单位击飞
/// </summary>
public class ThrowBackOnDead : MonoBehaviour
{
  [Range(0, 1)]
  public float chance = 1;
  public float dist = 3;
  public float time = .55f; // 击飞时间
  GameUnit source;

  void Start()
  {
    GameUnit gu = GetComponent<GameUnit>();
    if (gu == null)
      return;

    gu.onGetDamage += OnGetDamage;
  }

  void OnGetDamage(GetDamageEventParam getDmgEventParam)
  {
    // Damage without a source keeps the previous attacker rather than clearing it.
    if (getDmgEventParam.source == null)
      return;

    source = getDmgEventParam.source;
  }

  void OnDestroy()
  {
    GameUnit gu = GetComponent<GameUnit>();
    if (gu == null)
      return;

    gu.onGetDamage -= OnGetDamage;
  }

  void OnDead()
  {
    if(source == null)
      return;

    GameUnit gu = GetComponent<GameUnit>();
    if (gu == null)
      return;

    if (gu.isDead && Random.Range(0f, 1f) < chance)
      gu.ThrowBack(source, time, dist);
  }
}
