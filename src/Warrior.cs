// A hero.
using System;
using UnityEngine;

public class Warrior : GameUnit
{
    /// <summary>
    /// dodgePoint is clamped to the range 0 to this value. Update adds back one point every dodgeCd
    /// seconds while the count is below it.
    /// </summary>
    public const int MAX_DODGE_POINT = 3;

    [NonSerialized]
    public WarriorCard warriorCard;
    [NonSerialized]
    public Warrior pet;
    [NonSerialized]
    public bool isPet;
    [NonSerialized]
    public bool isCastingHelperSkill;
    [NonSerialized]
    public bool isRevive;
    [NonSerialized]
    public bool showPlayerInfoButton;
    public Action triggerDodge;

    public float dodgeCd = 1f;
    float dodgeElapsed;
    float invincibleEndTime = -1f;
    bool invincibleBlink;

    public override int pid
    {
        // With a card, the card's pid is read. The setter always writes the base value, which the
        // getter returns only when warriorCard is null.
        get { return warriorCard != null ? warriorCard.pid : base.pid; }
        set { base.pid = value; }
    }

    public override int Level
    {
        // Level works the same way: it is the card's level when a card is set, otherwise the base
        // level.
        get { return warriorCard != null ? warriorCard.level : base.Level; }
    }

    public override bool IsSelf()
    {
        // This is true only for the hero of the main player; a hero without a card or a player is
        // never self.
        return warriorCard != null && warriorCard.player != null && warriorCard.player.isMainPLayer;
    }

    public int dodgePoint
    {
        // The points are stored in bindingData. Without it, reads give 0 and writes are dropped.
        get { return bindingData == null ? 0 : bindingData.dodgePoint; }
        set
        {
            if (bindingData != null)
            {
                bindingData.dodgePoint = Mathf.Clamp(value, 0, MAX_DODGE_POINT);
            }
        }
    }

    // seconds until the next dodge point comes back
    public float cdDodgeRemain
    {
        // Example: with dodgeCd 1 and 0.3 s elapsed, 0.7 s remain. At full points the result is 0.
        get { return dodgePoint >= MAX_DODGE_POINT ? 0f : Mathf.Max(0f, dodgeCd - dodgeElapsed); }
    }

    public WarriorController GetWarriorController()
    {
        return GetComponent<WarriorController>();
    }

    protected override void ResetCombatProperties()
    {
        // The combat data comes from the current level for a hero with a card. Without a card or a
        // loaded level, the base reset is used.
        if (warriorCard != null && LevelLoader.Instance != null && LevelLoader.Instance.CurLevel != null)
        {
            BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard));
        }
        else
        {
            base.ResetCombatProperties();
        }
    }

    protected override void Update()
    {
        base.Update();
        // The time is counted only below the maximum and is held at 0 at the maximum, so the next
        // point takes a full dodgeCd after one is spent. Example with dodgeCd 1: three frames of
        // 0.4 s reach 1.2 and give one point, and the extra 0.2 s is dropped.
        if (dodgePoint < MAX_DODGE_POINT)
        {
            dodgeElapsed += Time.deltaTime;
            if (dodgeElapsed >= dodgeCd)
            {
                dodgeElapsed = 0f;
                dodgePoint++;
            }
        }
        else
        {
            dodgeElapsed = 0f;
        }
        // An invincibleEndTime of -1 means no timed invincibility is running. The timer uses
        // scaled Time.time.
        if (invincibleEndTime >= 0f)
        {
            if (Time.time >= invincibleEndTime)
            {
                RecoverInvincibleEffect();
            }
            else if (invincibleBlink && SkinnedMeshRender != null)
            {
                // The renderer flips every tenth of a second: at t = 3.05, (int)30.5 = 30 is even,
                // so the hero is shown; at 3.15 the value is 31, so the hero is hidden.
                SkinnedMeshRender.enabled = (int)(Time.time * 10f) % 2 == 0;
            }
        }
    }

    // a hero that a revive waits for falls without being counted dead
    protected override void OnDead()
    {
        if (isRevive)
        {
            // The revive flag is used once and then cleared, so the next death goes through
            // base.OnDead.
            isRevive = false;
            PlayAnimation("Dead");
            return;
        }
        base.OnDead();
    }

    public void TriggerBeforeDodgeBuff()
    {
        if (triggerDodge != null)
        {
            triggerDodge();
        }
    }

    public void ClearAllSpellCD()
    {
        // Null spell slots are skipped.
        foreach (NormalSpellBase spell in normalSpells)
        {
            if (spell != null)
            {
                spell.ClearCooldown();
            }
        }
    }

    public GameUnit[] FindAllMonstersInRadius(Vector3 center, float radius)
    {
        // This returns every living Creature in the radius, whatever its team. FindNearestMonster
        // adds the enemy check.
        return FightMgr.Instance.FindUnitsInRadius(center, radius, u => u is Creature && !u.isDead);
    }

    public GameUnit FindNearestMonster(float radius)
    {
        GameUnit nearest = null;
        float best = float.MaxValue;
        foreach (GameUnit u in FindAllMonstersInRadius(transform.position, radius))
        {
            // Comparing squared distances gives the same nearest unit without taking a square
            // root.
            float d = (u.transform.position - transform.position).sqrMagnitude;
            if (IsEnemy(this, u) && d < best)
            {
                best = d;
                nearest = u;
            }
        }
        return nearest;
    }

    public void StopAutoWalk()
    {
        Stop();
    }

    // --- invincibility after a switch or a revive; the effect makes the hero blink ---

    public void StartInvincibleEffect(float seconds)
    {
        StartInvincible(seconds, true);
    }

    public void StartInvincibleWithoutEffect(float seconds)
    {
        StartInvincible(seconds, false);
    }

    void StartInvincible(float seconds, bool blink)
    {
        // A new call replaces both the end time and the blink mode, so a later, shorter call can
        // end invincibility sooner.
        invincible = true;
        invincibleBlink = blink;
        invincibleEndTime = Time.time + seconds;
    }

    public void RecoverInvincibleEffect()
    {
        // The renderer is re-enabled because the blink may have left it hidden.
        invincible = false;
        invincibleEndTime = -1f;
        if (SkinnedMeshRender != null)
        {
            SkinnedMeshRender.enabled = true;
        }
    }

    // --- the captain's weapons, as the card shows them ---

    public void EquipWeaponSoul()
    {
        // Old weapons are removed first, so calling this again does not stack copies. The card's
        // two weapon paths go to the points named "weapon01" and "weapon02" under the animator's
        // transform.
        UnequipWeaponSoul();
        Animator model = animator;
        if (warriorCard == null || model == null)
        {
            return;
        }
        AttachWeapon(warriorCard.weaponPath, model.transform, "weapon01");
        AttachWeapon(warriorCard.weaponPath2, model.transform, "weapon02");
    }

    public void UnequipWeaponSoul()
    {
        // Destroyed entries are skipped, and the list is emptied afterward.
        foreach (GameObject weapon in weapons)
        {
            if (weapon != null)
            {
                Destroy(weapon);
            }
        }
        weapons.Clear();
    }

    // --- the player's mount ---

    MountCard mountCard
    {
        // This is null when the hero has no card or the card has no player.
        get { return warriorCard != null && warriorCard.player != null ? warriorCard.player.mountCard : null; }
    }

    public void MountImmediately(bool showOff)
    {
        // An existing mount is ridden at once. Otherwise the mount is loaded asynchronously, and
        // the hero rides it when the callback fires.
        if (curMount != null)
        {
            RideMount(curMount, showOff);
            return;
        }
        MountLoader.LoadMountAsync(mountCard, transform.position, transform.rotation, gameObject.layer, delegate(Mount mount)
        {
            RideMount(mount, showOff);
        });
    }

    // the mount comes to the hero's side; with ride the hero gets on
    public void RecallMount(bool ride)
    {
        if (curMount != null)
        {
            if (ride)
            {
                RideMount(curMount, true);
            }
            return;
        }
        // A recalled mount appears 2 units behind the hero.
        Vector3 pos = transform.position - transform.forward * 2f;
        MountLoader.LoadMountAsync(mountCard, pos, transform.rotation, gameObject.layer, delegate(Mount mount)
        {
            curMount = mount;
            mount.team = team;
            if (ride)
            {
                RideMount(mount, true);
            }
            else
            {
                mount.Follow(this);
            }
        });
    }

    // the mount comes, and the hero gets on after time seconds
    public void Mount(float time)
    {
        if (curMount == null)
        {
            // The delayed ride checks curMount again, because the load started here may not have
            // finished after time seconds. In that case there is no ride.
            RecallMount(false);
        }
        ExecuteAfter(delegate
        {
            if (curMount != null)
            {
                RideMount(curMount, false);
            }
        }, time);
    }

    void RideMount(Mount mount, bool showOff)
    {
        // The Unity null check on this covers an async load that finishes after the hero was
        // destroyed.
        if (mount == null || this == null)
        {
            return;
        }
        curMount = mount;
        mount.team = team;
        mount.StopFollow();
        mount.RunImmediate(transform.position, transform.rotation);
        // The hero is parented to the mount's bind point, or to its root if there is no bind
        // point. Unmount undoes this by clearing transform.parent.
        transform.AttachTo(mount.bindPoint != null ? mount.bindPoint : mount.transform);
        SetRidingPose(true);
        mountStatus = MountStatus.Mounted;
        SetMovementType(MovementTypes.Mount);
        if (showOff)
        {
            mount.ShowOff();
        }
    }

    public void Unmount()
    {
        // This does nothing unless the hero is mounted on a live mount.
        if (mountStatus != MountStatus.Mounted || curMount == null)
        {
            return;
        }
        // The mount's pose is saved before detaching, so the hero lands where it sat. Then the
        // mount stops and follows the hero.
        Vector3 pos = curMount.transform.position;
        Quaternion rot = curMount.transform.rotation;
        transform.parent = null;
        SetRidingPose(false);
        mountStatus = MountStatus.Unmounted;
        SetMovementType(MovementTypes.Normal);
        RunImmediate(pos, rot);
        curMount.Stop();
        curMount.Follow(this);
    }

    public void DismissMount()
    {
        // The hero is detached before the mount is destroyed, because destroying a GameObject
        // destroys its children too.
        Unmount();
        if (curMount != null)
        {
            Destroy(curMount.gameObject);
            curMount = null;
        }
    }

    // the riding pose is the model's Mount Layer
    void SetRidingPose(bool riding)
    {
        Animator model = animator;
        if (model == null)
        {
            return;
        }
        // Riding sets the "Base Layer" to 0 and the "Mount Layer" to 1; not riding does the
        // reverse. Any other layers keep their weights.
        for (int i = 0; i < model.layerCount; i++)
        {
            if (model.GetLayerName(i) == "Base Layer")
            {
                model.SetLayerWeight(i, riding ? 0f : 1f);
            }
            else if (model.GetLayerName(i) == "Mount Layer")
            {
                model.SetLayerWeight(i, riding ? 1f : 0f);
            }
        }
    }
}
