/*
 * A pet creature that requires a CreaturePetAI component and caches it in Start; its hp bar stays
 * hidden and knockback is ignored. InitCreaturePet reloads combat stats for a property id, then
 * overrides hp and stores the icon texture and display level.
 */
using UnityEngine;


[RequireComponent(typeof(CreaturePetAI))]
public class CreaturePet : Creature
{
    public TextureEx icon;
    public int displayLevel;

    private CreaturePetAI petAI;

    protected override void Start()
    {
        base.Start();
        canRotate = false;
        navAgent.avoidancePriority = 40;
        // The component is looked up only if not cached yet, so GetCreaturePetAI returns null
        // before Start has run.
        if (petAI == null)
        {
            petAI = GetComponent<CreaturePetAI>();
        }
        alwaysHideHpBar = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        icon = null;
    }

    public CreaturePetAI GetCreaturePetAI()
    {
        return petAI;
    }

    public void InitCreaturePet(int combatPropId, float initHp, int level, string iconPath)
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
        if(hurtEffectId != 0)
        {
            specialEffectTarget.CreateEffect( hurtEffectId, "eff_hurt");
        }
    }

}
