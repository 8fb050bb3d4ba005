/*
 * A boss creature that requires a FriendBossAI component and caches it in Start; its hp bar stays
 * hidden and knockback is ignored. InitFriendBoss reloads combat stats for a property id, then
 * overrides hp and stores the icon texture and display level.
 */
using UnityEngine;


[RequireComponent(typeof(FriendBossAI))]
public class FriendBossCreature : Creature
{
    public TextureEx icon;
    public int displayLevel;

    private FriendBossAI bossAI;

    protected override void Start()
    {
        base.Start();
        navAgent.avoidancePriority = 40;
        canRotate = false;
        // The component is looked up only if not cached yet, so GetFriendBossAI returns null
        // before Start has run.
        if (bossAI == null)
        {
            bossAI = GetComponent<FriendBossAI>();
        }
        alwaysHideHpBar = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        icon = null;
    }

    public FriendBossAI GetFriendBossAI()
    {
        return bossAI;
    }

    public void InitFriendBoss(int combatPropId, float initHp, int level, string iconPath)
    {
        this.combatPropId = combatPropId;
        ResetCombatProperties();
        // Assigned after the reset, so the given hp replaces whatever the reset produced.
        hp = initHp;
        icon = new TextureEx(iconPath);
        displayLevel = level;

    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }
    public override void PlayHurt(int hurtEffectId)
    {
        // An id of 0 plays no hurt effect.
        if (hurtEffectId != 0)
        {
            specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
        }
    }

}
