// A monster, boss or building of a level.
using System;
using UnityEngine;

/// <summary>
/// Kind flags come from the template's rank, and combat stats from a CreatureCombatPropTemplate row
/// when one is assigned or named by combatPropId, falling back to the base class's own reset
/// otherwise.
/// </summary>
public class Creature : GameUnit
{
    [NonSerialized]
    public int creatureEntry;
    [NonSerialized]
    public CreatureTemplate templateData;
    public int combatPropId;
    [NonSerialized]
    public CreatureCombatPropTemplate combatPropTemplate;

    [NonSerialized]
    public float lootWeight;
    [NonSerialized]
    public bool ExclusiveDrop;
    [NonSerialized]
    public int bossPriority;
    public float deadDisappearTime = 3f;
    [NonSerialized]
    public bool isInPreLoader;
    [NonSerialized]
    public MonoBehaviour cmpAI;

    // turning toward the hero, read by the AI
    public bool isUseTurn;
    public float turnSpeed = 5f;
    public float minBeginAngle = 45f;
    public float minEndAngle = 5f;
    [NonSerialized]
    public bool isPauseTurn;
    public bool canRotate = true;

    [NonSerialized]
    public int leftWeaponAvatarEntry;
    [NonSerialized]
    public int rightWeaponAvatarEntry;

    /// <summary>
    /// A creature without templateData reports rank 0.
    /// </summary>
    int rank
    {
        get { return templateData == null ? 0 : templateData.rank; }
    }
    public override bool IsElite
    {
        get { return rank == (int)Creature_Type.Elite; }
    }
    public override bool IsBoss
    {
        get { return rank == (int)Creature_Type.Boss; }
    }
    public override bool IsInvincibleType
    {
        get { return rank == (int)Creature_Type.Invincible; }
    }
    public override bool IsBuilding
    {
        get { return rank == (int)Creature_Type.Building; }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Passive spells are switched on only after the base start-up has run.
        EnablePassiveSpells();
    }

    protected virtual void OnDestroy()
    {
    }

    protected override void ResetCombatProperties()
    {
        // An assigned combatPropTemplate wins over combatPropId, and the id is looked up only when
        // positive.
        CreatureCombatPropTemplate template = combatPropTemplate;
        if (template == null && combatPropId > 0)
        {
            template = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        }
        if (template == null)
        {
            base.ResetCombatProperties();
            return;
        }
        // A fresh data object is bound each time, with hp set to the template's maxHp, so the
        // creature starts at full health.
        GameUnitCombatData data = new GameUnitCombatData();
        data.hp = template.maxHp;
        data.maxHp = template.maxHp;
        data.damage = template.damage;
        data.armor = template.armor;
        data.crit = template.crit;
        data.dodge = template.dodge;
        data.critDmgRatio = template.critDmgRatio;
        data.hit = template.hit;
        data.magicdef = template.magicdef;
        data.Resist = template.resist;
        data.StormDefence = template.StormDefence;
        data.StrategyDefence = template.StrategyDefence;
        data.NaturalDefence = template.NaturalDefence;
        data.CareerDefDec = template.CareerDefDec;
        BindCombatData(data);
    }

    // a creature taken again from the pool starts whole
    public override void ReActivate()
    {
        ResetCombatProperties();
        base.ReActivate();
    }

    public override void FaceTo(Vector3 targetPos)
    {
        // With canRotate off both facing calls do nothing, which also makes CheckMirror a no-op.
        if (canRotate)
        {
            base.FaceTo(targetPos);
        }
    }

    public override void FaceToImmediate(Vector3 targetPos)
    {
        if (canRotate)
        {
            base.FaceToImmediate(targetPos);
        }
    }

    // in the side view the creature looks toward the hero
    public void CheckMirror()
    {
        // Without an active hero the creature keeps its facing.
        Warrior hero = FightMgr.Instance.activeWarrior;
        if (hero != null)
        {
            FaceToImmediate(hero.transform.position);
        }
    }

    public void LoadWeaponForAvatar(GameObject modelGo)
    {
        // The right-hand avatar goes to node weapon01 and the left-hand one to weapon02.
        AttachWeaponAvatar(rightWeaponAvatarEntry, modelGo, "weapon01");
        AttachWeaponAvatar(leftWeaponAvatarEntry, modelGo, "weapon02");
    }

    void AttachWeaponAvatar(int avatarEntry, GameObject modelGo, string nodeName)
    {
        // Entry 0 means no weapon; an unknown entry or a missing model is skipped as well.
        AvatarTemplate template = avatarEntry != 0 ? TemplateDict<int, AvatarTemplate>.GetTemplate(avatarEntry) : null;
        if (template != null && modelGo != null)
        {
            AttachWeapon(template.avatarPath, modelGo.transform, nodeName);
        }
    }
}
