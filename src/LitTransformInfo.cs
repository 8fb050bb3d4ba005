/// <summary>
/// 保存Transform信息，用于恢复初始状态
/// </summary>

using UnityEngine;

public class LitTransformInfo
{
    public int depth { get; private set; }

    public Vector3 position { get; private set; }
    public Quaternion rotation { get; private set; }
    public Vector3 scale { get; private set; }

    /// <summary>
    /// Captures local position, rotation and scale. Depth is -1 when not given.
    /// </summary>
    public LitTransformInfo(Transform tr, int uiDepth = -1)
    {
        this.position = tr.localPosition;
        this.rotation = tr.localRotation;
        this.scale = tr.localScale;
        this.depth = uiDepth;
    }

    public LitTransformInfo(Vector3 pos, Quaternion rot, Vector3 sca, int uiDepth = -1)
    {
        this.position = pos;
        this.rotation = rot;
        this.scale = sca;
        this.depth = uiDepth;
    }

    /// <summary>
    /// Restores the saved local values exactly.
    /// </summary>
    public void ApplyTo(Transform target)
    {
        target.localPosition = this.position;
        target.localScale = this.scale;
        target.localRotation = this.rotation;
    }

    /// <summary>
    /// Blends from original to this snapshot: lerp 0 gives original, 1 gives this, and 0.5 the
    /// midpoint. Position and scale are linear, rotation is spherical, and Unity clamps lerp to
    /// 0..1.
    /// </summary>
    public void ApplyTo(Transform target, LitTransformInfo original, float lerp)
    {
        target.localPosition = Vector3.Lerp(original.position, this.position, lerp);
        target.localRotation = Quaternion.Slerp(original.rotation, this.rotation, lerp);
        target.localScale = Vector3.Lerp(original.scale, this.scale, lerp);
    }

}
