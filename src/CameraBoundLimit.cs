/*
 * On start, if the main camera has a LookTargetCamera, this component's box collider is copied
 * into that camera's boxbound field.
 */
using UnityEngine;

public class CameraBoundLimit : MonoBehaviour
{
    public BoxCollider boxbound;

    // Use this for initialization
    void Start()
    {
        if (Camera.main != null)
        {
            LookTargetCamera LookTarget = Camera.main.gameObject.GetComponent<LookTargetCamera>();
            if (LookTarget != null)
            {
                LookTarget.boxbound = boxbound;
            }
        }
    }

}
