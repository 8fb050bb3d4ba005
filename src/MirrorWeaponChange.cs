/*
 * Swaps the weapons held under the two hand nodes when the character is mirrored. Each hand's
 * first child moves to the other hand and takes the pose stored in the matching slot transform.
 * That slot then records the weapon's old local pose, so a second call puts both weapons back
 * where they started. Nothing happens unless IsNeedMirrorChange is set.
 */
using UnityEngine;

public class MirrorWeaponChange : MonoBehaviour
{
    public bool IsNeedMirrorChange = false;
    /// <summary>
    /// Pose slot for the weapon moving from the right hand node ("weapon01") to the left one. After
    /// each swap it holds the pose that left-hand weapon had before the swap.
    /// </summary>
    public Transform vR2LHandPosRot;
    public Transform vL2RHandPosRot;

    Transform LHandNode;
    Transform RHandNode;
    /// <summary>
    /// Looks up the hand nodes by name anywhere below this transform: "weapon02" is treated as the
    /// left hand and "weapon01" as the right.
    /// </summary>
    void Init()
    {
        if (LHandNode == null)
        {
            LHandNode  = this.transform.FindRecursively("weapon02");
        }
        if (RHandNode == null)
        {
            RHandNode = this.transform.FindRecursively("weapon01");
        }
    }

    public void OnMirrorChanged(bool IsMirror)
    {
        if (!IsNeedMirrorChange)
        {
            return;
        }

        // The lookup runs lazily, only while neither node has been found yet.
        if (LHandNode == null && RHandNode == null)
        {
            Init();
        }

        //左右手看的是第二人称视角
        Transform LWeapon = null;
        Transform RWeapon = null;
        Vector3 LWeaponPos , RWeaponPos ;
        Vector3 LWeaponRot , RWeaponRot ;

        // Zero defaults mean an empty hand writes a zero pose into the other hand's slot.
        LWeaponPos = LWeaponRot = RWeaponPos = RWeaponRot = Vector3.zero;

        if (LHandNode.childCount > 0)
        {
            LWeapon = LHandNode.GetChild(0);
        }
        if (RHandNode.childCount > 0)
        {
            RWeapon = RHandNode.GetChild(0);
        }
        // Local poses are read before any reparenting, because assigning parent keeps the world
        // pose and changes the local values.
        if (LWeapon != null)
        {
            LWeaponPos = LWeapon.localPosition;
            LWeaponRot = LWeapon.localEulerAngles;
        }
        if (RWeapon != null)
        {
            RWeaponPos = RWeapon.localPosition;
            RWeaponRot = RWeapon.localEulerAngles;
        }

        if (LWeapon != null)
        {
            LWeapon.parent = RHandNode;
            if (vL2RHandPosRot != null)
            {
                LWeapon.localPosition = vL2RHandPosRot.localPosition;
                LWeapon.localEulerAngles = vL2RHandPosRot.localEulerAngles;
            }
            LWeapon.localScale = Vector3.one;
        }

        if (RWeapon != null)
        {
            RWeapon.parent = LHandNode;
            if (vR2LHandPosRot != null)
            {
                RWeapon.localPosition = vR2LHandPosRot.localPosition;
                RWeapon.localEulerAngles = vR2LHandPosRot.localEulerAngles;
            }
            RWeapon.localScale = Vector3.one;
        }


        // Storing each weapon's pre-swap pose in the slot for the reverse trip is what makes the
        // swap undo itself on the next call.
        if (vR2LHandPosRot != null)
        {
            vR2LHandPosRot.localPosition = LWeaponPos;
            vR2LHandPosRot.localEulerAngles = LWeaponRot;
        }
        if (vL2RHandPosRot != null)
        {
            vL2RHandPosRot.localPosition = RWeaponPos;
            vL2RHandPosRot.localEulerAngles = RWeaponRot;
        }
    }

    [ContextMenu("TestMirror")]
    public void TestMirror()
    {
        OnMirrorChanged(true);
    }

}
