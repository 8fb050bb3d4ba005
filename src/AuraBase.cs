using UnityEngine;

/// <summary>
/// 光环基类
/// </summary>
public abstract class AuraBase : MonoBehaviour
{
    /// <summary>
    /// 根据aura上的设置给地方单位添加光环buff，如果不满足添加光环buff的条件，返回null
    /// </summary>
    /// <param name="effected"></param>
    /// <returns></returns>
    public abstract BuffBase ApplyAuraBuff(GameUnit effected, GameUnit source);
}
