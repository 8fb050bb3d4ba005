/*
 * Marks one team's warrior spawn point in town. Start makes sure a trigger collider and a
 * kinematic rigidbody exist. Spawn loads a warrior asynchronously beside the point and attaches
 * its team, combat data and AI. Same-team units that enter the trigger are kept in a list, which
 * Update prunes and heals every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelPvP2WarriorSpawner : MonoBehaviour
{
    protected List<GameUnit> friendUnitsInRadius = new List<GameUnit>();//半径中的友方单位

    [HideInInspector]
    public int team = (int)CombatUnitTeams.MainPlayer;
    protected void Start()//warrior出生点（城镇中）碰撞盒和初始化
    {
        // A 1.5-radius sphere is added only when no collider exists; an existing collider is still
        // turned into a trigger on the next line.
        if (collider == null)
        {
            SphereCollider col = gameObject.AddComponent<SphereCollider>();
            col.radius = 1.5f;
        }
        collider.isTrigger = true;

        // Unity reports trigger events only when one of the bodies has a rigidbody; making it
        // kinematic with no gravity keeps the spawn point fixed in place.
        if (rigidbody == null)
        {
            Rigidbody rb = gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
        }

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Doodad"));//设为doodad层
    }

    public void Spawn(WarriorCard card, Action<Warrior> onSpawned = null)//初始Warrior状态
    {
        if (card == null)
            return;

        // An angle in 0..π keeps the sine non-negative, so warriors appear on the local +Z
        // half-circle 2 units from the spawner; for example, π/2 gives an offset of (0, 0, 2).
        float angle = UnityEngine.Random.Range(0f, Mathf.PI); //角色出生偏移
        float offsetDist = 2f;
        Vector3 warriorPos = transform.position + new Vector3(Mathf.Cos(angle) * offsetDist, 0f, Mathf.Sin(angle) * offsetDist);

        // Flattening y keeps the spawned warrior upright when the spawner is tilted.
        Vector3 fwd = transform.forward;
        fwd.y = 0f;

        WarriorLoader.LoadWarriorAsync(card, warriorPos, Quaternion.LookRotation(fwd), warrior =>//初始化角色
        {
            warrior.team = team;
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            warrior.EnablePassiveSpells();
            warrior.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
            warrior.gameObject.AddComponent<LevelPvP2WarriorAI>();
            if (onSpawned != null)
            {
                onSpawned(warrior);
            }
        });
    }
    

    protected void OnTriggerEnter(Collider other)//友方单位进入该战士出生点
    {
        GameUnit unit = other.GetComponent<GameUnit>();
        if (unit == null)
            return;
        // Buildings are skipped here and in OnTriggerExit, so the list holds only non-building
        // units of this team.
        if (unit is LevelPvP2Building)
            return;
        if (unit.team == team)
        {
            friendUnitsInRadius.Add(unit);//加入友方单位列表
        }
    }
    protected void OnTriggerExit(Collider other)//友方单位离开该战士出生点
    {
        GameUnit unit = other.GetComponent<GameUnit>();
        if (unit == null)
            return;
        if (unit is LevelPvP2Building)
            return;
        if (unit.team == team)
        {
            friendUnitsInRadius.Remove(unit);//移出表单
        }
    }
    private void Update()//出生点范围内的友方单位回血
    {
        // Unity's overloaded == treats destroyed objects as null, so this removes destroyed and
        // dead units before any healing.
        friendUnitsInRadius.RemoveAll(u => u == null || u.hp <= 0f);//移除已销毁或死亡的单位
        foreach (GameUnit unit in friendUnitsInRadius)//单位血量上涨
        {
            // Heals 10% of max HP per second regardless of frame rate; for example, maxHp 500
            // restores 50 HP each second.
            unit.hp += unit.maxHp * 0.1f * Time.deltaTime;
        }
    }
}
