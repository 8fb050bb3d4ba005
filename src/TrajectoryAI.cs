/*
 * Places trajectoryNum copies of a missile asset along the straight line from this object to a
 * target found by name. It destroys them when either creature's hp drops to zero, when the target
 * is gone, or when the component is destroyed. Start fixes both endpoints once and issues
 * asynchronous loads, and each load callback places the next missile, so the markers don't follow
 * later movement.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 轨迹
/// </summary>
public class TrajectoryAI : MonoBehaviour
{
    #region Fields
    private List<GameObject> missileGo;
    public string missileName = string.Empty;
	
	public string targetName = string.Empty;
    private Vector3 targetPos;
    private Vector3 orignPos;
    private GameObject target;
    private Creature csSelf;
    private Creature csTarget;

    public Vector3 orignOffset = Vector3.zero;
	
	/// <summary>
	/// 轨迹坐标偏移量
	/// </summary>
	public Vector3 targetOffset = Vector3.zero;
    #endregion
    public int trajectoryNum = 5;
    public float lineoffset = 0.2f;

    void Start()
    {
        csSelf = gameObject.GetComponent<Creature>();
        // Created before the early returns so OnDestroy has a list to walk even when the template
        // or target is missing.
        missileGo = new List<GameObject>();
        MissileAvatarTemplate t = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (null == t)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }
        target = GameObject.Find(targetName);
        if (null == target)
        {
            return;
        }
        csTarget = target.GetComponent<Creature>();
        
        targetPos = target.transform.position + targetOffset;//先确定目标位置
        orignPos = gameObject.transform.position + orignOffset;// 开始发射位置
        // Counts successful load callbacks rather than loop iterations, so missiles are spaced in
        // arrival order and a failed load takes no slot.
        int load = 0;

        for (int i = 0; i < trajectoryNum; i++)
        {
            AssetLoader.LoadBy(gameObject, t.assetPath, (assetObj) =>
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + t.assetPath);
                    return;
                }
                //通过当前点指向目标点的方向算出rotation 
                Vector3 dir = orignPos - targetPos; 
                // The spacing is lineoffset plus load*(1-lineoffset)/trajectoryNum, so with 5
                // missiles and 0.2 they sit at 0.2, 0.36, 0.52, 0.68 and 0.84 of the way.
                float lerps = ((1f * load) / (trajectoryNum))+lineoffset * (trajectoryNum - load) / (trajectoryNum);
                ++load;
                // Each missile faces along origin minus target, so its forward axis points back
                // toward the launch position.
                GameObject missile = Instantiate(assetObj, Vector3.Lerp(orignPos, targetPos, lerps), Quaternion.LookRotation(dir.normalized)) as GameObject;
                missileGo.Add(missile);

            }, GameAsset.AssetLoadPriority.Middle, null, true);

        }
    }

    void Update()
    {
        // hp at or below float.Epsilon counts as dead. OnDestroy only destroys the missiles, so
        // this repeats every frame and skips entries already destroyed.
        if (null != csSelf && (csSelf.hp) <= float.Epsilon)
        {
            OnDestroy();
            return;
        }
        if (null != csTarget && (csTarget.hp) <= float.Epsilon)
        {
            OnDestroy();
            return;
        }
        if (null == target)
        {
            OnDestroy();
            return;
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < missileGo.Count;i++)
        {
            if (missileGo[i] != null)
            {
                Destroy(missileGo[i]);
            }
        }
    }
}
