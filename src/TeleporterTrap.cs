/*
 * A one-shot trap: the first Warrior to enter starts a timer. Each TrapEventData then calls its
 * named method with its string parameter once its time has passed. ReleaseMonster and
 * VibrateCamera can be reached this way, since SendMessageUpwards also reaches this object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TrapEventData
{
    public float timeFire;
    public string functionName;
    public string Param;
    /// <summary>
    /// Set once the event has fired, so Update sends it only once.
    /// </summary>
    public bool IsFired { get; set; }

    public TrapEventData()
    {
        this.IsFired = false;
    }
}

public class TeleporterTrap : Doodad
{
    public GameObject Appearance;
    public GameObject[] MachineOperatedUnits;

    public TrapEventData[] EventDatas;

    private bool isTrapEventStart = false;
    private float tStart = 0;

    private void Update()
    {
        if (!isTrapEventStart)
            return;

        for (int k = 0; k < EventDatas.Length; ++k)
        {
            var data = EventDatas[k];
            // timeFire is measured in seconds after entry; events with equal times all fire in the
            // same frame, in array order.
            if (data != null && !data.IsFired && (Time.time - this.tStart >= data.timeFire))
            {
                this.SendMessageUpwards(data.functionName, data.Param, SendMessageOptions.DontRequireReceiver);
                data.IsFired = true;
            }
        }
    }

    public override void OnEnter(GameObject other)
    {
        if (other == null)
            return;

        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
            return;
        if (this.collider)
            this.collider.enabled = false;

        this.isTrapEventStart = true;
        this.tStart = Time.time;
    }

    /// <summary>
    /// stridx must parse as an integer. An index past the array does nothing; otherwise that unit's
    /// children are detached to the root.
    /// </summary>
    public void ReleaseMonster(string stridx )
    {
        int index = int.Parse(stridx);
        if (MachineOperatedUnits.Length > index)
        {
            var go = MachineOperatedUnits[index];
            List<Transform> children = new List<Transform>();
            for (var i = 0; i < go.transform.childCount; i++)
            {
                var c = go.transform.GetChild(i);
                children.Add(c);
            }
            children.ForEach(c =>
            {
                c.parent = null;
            });
        }
    }

    public void VibrateCamera(string vibrationName)
    {
        CameraVibrationHelper.Vibrate(Camera.main, vibrationName, true, true);
    }

}
