/*
 * Plays a cast animation, applies buffs to the caster and to nearby friends, then sends a silk
 * projectile at each enemy within stompRadius. Each projectile is a loaded asset given a SilkAI
 * that holds the caster and its own target.
 */
using UnityEngine;
using msg;

public class SilkStormSpell : AreaDamageSpell
{
    public int silkEffectId = 10164042;
    public float stompRadius = 5.0f;
    GameUnit[] enemies;

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null && !curTarget.isDead)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
        if (EffectOnCaster != null)
        {
            EffectOnCaster.DoEffect(caster, caster);

            // The server is told about the caster buff only when damage is computed server-side.
            if (FightMgr.IsDamageCalcByServer)
            {
                MsgSkill.SendEffectBuff(caster.pid, this.skillentry, EffectOnCaster.id, null, 0);
            }
        }

        if (EffectOnCasterFriend != null)
        {
            var targets = caster.FindFriendsInRadius(rangeEffectOnCasterFriend);

            //暂时不区分Caster只广播给NeedSend的SkillCaster
            if (FightMgr.IsDamageCalcByServer)
            {
                // Friend pids are gathered so the server gets one message for the whole group
                // before the effects are applied locally.
                int[] ids = new int[targets.Length];
                for (int i = 0; i < targets.Length; i++)
                {
                    ids[i] = targets[i].pid;
                }
                MsgSkill.SendEffectBuff(caster.pid, this.skillentry, EffectOnCasterFriend.id, ids, ids.Length);
            }

            for (int i = 0; i < targets.Length; i++)
            {
                EffectOnCasterFriend.DoEffect(targets[i], caster);
            }
        }

        enemies = caster.FindEnemiesInRadius(stompRadius);
        for (int i = 0; i < enemies.Length; i++)
        {
            // Enemies that are too high are skipped and get no projectile.
            if (enemies[i].IsTooHigh())
            {
                continue;
            }
            //发射炮弹
            GameUnit silkTarget = enemies[i];
            // silkTarget is a copy made for each loop pass, so each load callback keeps its own
            // enemy even when loading finishes after the loop.
            EffectTemplate silkTmpl = TemplateDict<int, EffectTemplate>.GetTemplate(silkEffectId);
            AssetLoader.LoadBy(gameObject, silkTmpl.assetPath, delegate(UnityEngine.Object asset)
            {
                // The callback may run later; it does nothing if the asset failed to load or the
                // caster is gone.
                if (asset == null || caster == null)
                    return;
                GameObject spellObj = (GameObject)GameObject.Instantiate(asset);
                if (spellObj == null)
                    return;

                SilkAI silkAI = spellObj.AddComponent<SilkAI>();
                silkAI.caster = caster;
                silkAI.target = silkTarget;
            });
        }
    }
}
