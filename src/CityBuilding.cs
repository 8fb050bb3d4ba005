// A building of the city.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityBuilding : Doodad
{
    public HudTarget hudTarget;
    public string buildingName;
    public CityBuildingType buildingType;
    public EffectAutoDestruct effectOnFunctionOpen;
    public Transform cameraPosOnFunctionOpen;
    public bool checkInside = true;

    public static bool stopCheckInside = false;
    public static bool isFirstIn = true;

    /// <summary>
    /// Buildings join in Awake and leave in OnDestroy; the null check skips entries Unity reports
    /// as destroyed.
    /// </summary>
    static List<CityBuilding> buildings = new List<CityBuilding>();

    public static CityBuilding FindWithBuildingType(CityBuildingType type)
    {
        // Returns the first match in Awake order, or null.
        return buildings.Find(b => b != null && b.buildingType == type);
    }

    public static CityBuilding FindWithBuildingType(int type)
    {
        return FindWithBuildingType((CityBuildingType)type);
    }

    public static CityBuilding FindWithBuildingName(string name)
    {
        return buildings.Find(b => b != null && b.buildingName == name);
    }

    /// <summary>
    /// For one second OnEnter ignores every building; if a second run starts within that second,
    /// the first run to end clears the flag.
    /// </summary>
    public static IEnumerator StopCheckInside()
    {
        stopCheckInside = true;
        yield return new WaitForSeconds(1f);
        stopCheckInside = false;
    }

    public override void Awake()
    {
        base.Awake();
        buildings.Add(this);
    }

    void OnDestroy()
    {
        buildings.Remove(this);
    }

    public override void Start()
    {
        base.Start();
        if (hudTarget != null)
        {
            hudTarget.hudPanelParam = this;
        }
    }

    public override void OnEnter(GameObject other)
    {
        // Only the city hero's own object entering a building with checkInside set acts, and then
        // it acts like a click.
        if (!checkInside || stopCheckInside || CityWarriorController.warrior == null || other != CityWarriorController.warrior.gameObject)
        {
            return;
        }
        OnClick();
    }

    public override void OnClick()
    {
        // What a building does on click is left to the Lua side, which gets the building itself.
        LuaSystem.Instance().CacheCall("OnClickCityBuilding", this);
    }

    public void PlayFunctionOpenEffect(Camera camera, Action onFinish)
    {
        StartCoroutine(FunctionOpen(camera, onFinish));
    }

    IEnumerator FunctionOpen(Camera camera, Action onFinish)
    {
        // The camera moves only when both a camera and a camera point exist, and is put back
        // afterwards.
        Transform camTrans = camera != null ? camera.transform : null;
        Vector3 oldPos = Vector3.zero;
        Quaternion oldRot = Quaternion.identity;
        if (camTrans != null && cameraPosOnFunctionOpen != null)
        {
            oldPos = camTrans.position;
            oldRot = camTrans.rotation;
            camTrans.position = cameraPosOnFunctionOpen.position;
            camTrans.rotation = cameraPosOnFunctionOpen.rotation;
        }
        if (effectOnFunctionOpen != null)
        {
            // A copy plays, as the effect removes itself when it ends.
            Transform parent = effectOnFunctionOpen.transform.parent;
            // The copy goes under the template's parent, or under this building when the template
            // has no parent.
            GameObject eff = (GameObject)Instantiate(effectOnFunctionOpen.gameObject, parent != null ? parent : transform);
            eff.SetActive(true);
            // The camera holds for the template's lifetime; with no effect there is no wait, and
            // the camera returns in the same frame.
            yield return new WaitForSeconds(effectOnFunctionOpen.lifetime);
        }
        if (camTrans != null && cameraPosOnFunctionOpen != null)
        {
            camTrans.position = oldPos;
            camTrans.rotation = oldRot;
        }
        if (onFinish != null)
        {
            // Runs after the camera is restored.
            onFinish();
        }
    }
}
