/*
 * Adds a timed buff that overrides the specular, rim and outline shader properties on the target's
 * skinned mesh material and restores the earlier values when the buff is released. Each property
 * group is switched on by its own flag. Every read and write is guarded by HasProperty, so a
 * material that lacks a property keeps it untouched. The old values are read before the buff is
 * created, copied into locals and captured by the release delegate.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectChangeMaterial : SpellEffectBase
{
    public bool specularProperty;          //高光材质
    public bool rimProperty;               //边缘材质
    public bool outlineProperty;           //描边材质
    public FormulaFloat lifetime = 10.0f;
    /// <summary>
    /// These values are written while the buff is active. Each underscored name matches its shader
    /// property name except _Shiniess, which is written to _Shininess.
    /// </summary>
    public Color _SpecColor = new Color(0.5f, 0.5f, 0.5f, 1);
    public float _Shiniess = 0.1f;
    public Color _RimColor = new Color(0.8f, 0.8f, 0.8f, 0.6f);
    public float _RimMin = 0.5f;
    public float _RimMax = 1.0f;
    public Color _OutlineColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
    public float _Outline = 1.0f;

    /// <summary>
    /// Scratch storage for the material's values before the override. These fields persist on this
    /// component between calls, but release only writes a value back where HasProperty holds.
    /// </summary>
    private Color _OldSpecColor = new Color(0.5f, 0.5f, 0.5f, 1);
    private float _OldShiniess = 0.1f;
    private Color _OldRimColor = new Color(0.8f, 0.8f, 0.8f, 0.6f);
    private float _OldRimMin = 0.5f;
    private float _OldRimMax = 1.0f;
    private Color _OldOutlineColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
    private float _OldOutline = 1.0f;

    public SpellEffectChangeMaterial()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }

        // Without a skinned mesh renderer there is nothing to recolor, so no buff is created.
        if (effectTarget.SkinnedMeshRender == null)
            return;

        // Only one buff is allowed per source name and id. A second cast while it is active
        // returns here, so the saved old values are never replaced by values that are already
        // overridden.
        string strBuffID = effectSource.name + "SpellEffectChangeMaterial" + this.id;
        if (effectTarget.IsBuffExsit(strBuffID))
        {
            return;
        }

        if (specularProperty)
        {
            if (effectTarget.SkinnedMeshRender.material.HasProperty("_SpecColor"))
                _OldSpecColor = effectTarget.SkinnedMeshRender.material.GetColor("_SpecColor");

            if (effectTarget.SkinnedMeshRender.material.HasProperty("_Shininess"))
                _OldShiniess = effectTarget.SkinnedMeshRender.material.GetFloat("_Shininess");
        }

        if (rimProperty)
        {
            if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimColor"))
                _OldRimColor = effectTarget.SkinnedMeshRender.material.GetColor("_RimColor");

            if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMin"))
                _OldRimMin = effectTarget.SkinnedMeshRender.material.GetFloat("_RimMin");

            if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMax"))
                _OldRimMax = effectTarget.SkinnedMeshRender.material.GetFloat("_RimMax");
        }

        if (outlineProperty)
        {
            if (effectTarget.SkinnedMeshRender.material.HasProperty("_OutlineColor"))
                _OldOutlineColor = effectTarget.SkinnedMeshRender.material.GetColor("_OutlineColor");

            if (effectTarget.SkinnedMeshRender.material.HasProperty("_Outline"))
                _OldOutline = effectTarget.SkinnedMeshRender.material.GetFloat("_Outline");
        }

        // The values are copied into locals so that each buff's release delegate keeps its own
        // snapshot. A later DoEffect call can then overwrite the shared fields without changing
        // this buff's snapshot.
        Color oldSpecColor = _OldSpecColor;
        float oldShiniess = _OldShiniess;
        Color oldRimColor = _OldRimColor;
        float oldRimMin = _OldRimMin;
        float oldRimMax = _OldRimMax;
        Color oldOutlineColor = _OldOutlineColor;
        float oldOutline = _OldOutline;

        //生成buff
        GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);

        // Both delegates use the captured effectTarget rather than their effected parameter, and
        // they read the renderer's material each time they run. In Unity, Renderer.material
        // returns this renderer's own material instance, so the shared asset is not changed.
        Action<GameUnit, GameUnit> acquire = (effected, source) =>
        {
            //修改材质
            if (specularProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_SpecColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_SpecColor", _SpecColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_Shininess"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_Shininess", this._Shiniess);
            }

            if (rimProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_RimColor", this._RimColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMin"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_RimMin", this._RimMin);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMax"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_RimMax", this._RimMax);
            }

            if (outlineProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_OutlineColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_OutlineColor", this._OutlineColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_Outline"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_Outline", this._Outline);
            }

        };

        // Release restores only the groups whose flags are set when it runs. Changing a flag while
        // the buff is active therefore changes what gets restored.
        Action<GameUnit, GameUnit> release = (effected, source) =>
        {
            //resume材质
            if (specularProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_SpecColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_SpecColor", oldSpecColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_Shininess"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_Shininess", oldShiniess);
            }

            if (rimProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_RimColor", oldRimColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMin"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_RimMin", oldRimMin);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_RimMax"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_RimMax", oldRimMax);
            }

            if (outlineProperty)
            {
                if (effectTarget.SkinnedMeshRender.material.HasProperty("_OutlineColor"))
                    effectTarget.SkinnedMeshRender.material.SetColor("_OutlineColor", oldOutlineColor);

                if (effectTarget.SkinnedMeshRender.material.HasProperty("_Outline"))
                    effectTarget.SkinnedMeshRender.material.SetFloat("_Outline", oldOutline);
            }
        };

        // Only the key and the lifetime are set. The appear, loop and disappear effect ids and
        // ClearType are not set here.
        buff.strID = strBuffID;
        buff.Init((float)this.lifetime, acquire, release);
    }
}
