/*
 * Shows a 3D scene inside an NGUI UITexture. A SceneBox prefab is instantiated away from the main
 * world, its lights are limited to the "UISceneBox" layer, and its render texture is assigned to
 * Target. SetAvatar and AddAvatar place avatars into that scene and record the avatar's Animator
 * for the animation and spell helpers; SetAvatar also points the scene's DragRotatable at the
 * avatar. Drags on this widget are forwarded to the DragRotatable, and a fast straight drag also
 * runs a Lua function once per stroke. Clearing the avatar destroys the whole scene, and the next
 * avatar call builds a new one.
 */
using System;
using UnityEngine;

public class UISceneBox : MonoBehaviour {
    public UITexture Target;
    public GameObject ScenePrefab;
    public bool IsPlayAniOnClick;
    private SceneBox sceneBox;

    public GameObject goSceneBox 
    {
        get { return sceneBox.gameObject; }
    }

    public Camera GetCamera()
    {
        return (sceneBox != null) ? sceneBox.SceneCam: null;
    }

    /// <summary>
    /// Shared by every instance and only ever increased: each new scene is placed 20 units further
    /// along x, so the first three scenes sit at x = 0, 20 and 40.
    /// </summary>
    private static int offsetX = 0;

    void Awake()
    {
        CheckSceneBox();
		// Without a scene there is nothing to render into Target, so the component disables
		// itself.
		if (sceneBox == null) {
			this.enabled = false;
			return;
		}
        dragAble = null;
    }

    void OnEnable()
    {
        CheckSceneBox();
    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {
        DestroySceneBox();
    }

    /// <summary>
    /// Destroys the instantiated scene and forgets it and the avatar's Animator; unlike
    /// OnSceneBoxDestroy, it leaves Target's texture and enabled state as they are.
    /// </summary>
    private void DestroySceneBox()
    {
        if (sceneBox != null)
        {
			UnityEngine.Object.Destroy(sceneBox.gameObject);
            sceneBox = null;
            animator = null;
        }
    }

    /// <summary>
    /// Reactivates an existing scene, or instantiates ScenePrefab when there is none; with no
    /// prefab, or a prefab without a SceneBox component, sceneBox stays null.
    /// </summary>
    private void CheckSceneBox()
    {
        if (sceneBox != null)
        {
            sceneBox.gameObject.SetActive(true);
        }
        else
        {
            if (ScenePrefab != null)
            {
                Vector3 v3 = new Vector3(offsetX, 0, 0); // avoid conflict with other scenebox
                offsetX += 20;
                GameObject go = Instantiate(ScenePrefab, v3, Quaternion.identity) as GameObject;
                int nUISBLayer = LayerMask.NameToLayer("UISceneBox");
                Light[] lights = go.GetComponentsInChildren(typeof(Light), true) as Light[];
                if (lights != null)
                {
                    foreach (Light light in lights)
                    {
                        // Each light affects only objects on the UISceneBox layer, which is the
                        // layer the whole instance and later avatars are moved onto.
                        light.cullingMask = 1 << nUISBLayer;
                    }
                }
                go.SetLayerRecursively(nUISBLayer, false);
                sceneBox = go.GetComponent<SceneBox>();
                if (sceneBox != null)
                {
                    sceneBox.Owner = this;
                    // Target's current width and height are passed to the scene's render texture
                    // request, and the result becomes Target's texture.
                    Target.mainTexture = sceneBox.GetRenderTexture(Target.width, Target.height);
                    Target.enabled = true;
                }
            }
        }
    }

    public void ClearAvatar()
    {
        // A null avatar makes SetAvatar destroy the scene, so clearing removes the whole scene and
        // not only the model.
        SetAvatar(null, string.Empty, 1f);
    }

    public void SetAvatarPrefab(GameObject go)
    {
        // Does nothing until a scene exists; the object is parented under ShowPosition and moved
        // onto the box's layer, but its Animator and drag target are not recorded.
        if (go != null && sceneBox != null)
        {
            go.transform.parent = sceneBox.ShowPosition;
            int nUISBLayer = LayerMask.NameToLayer("UISceneBox");
            go.SetLayerRecursively(nUISBLayer, false);
        }
    }

    #region Avatar Control

    public void SetAvatar(GameObject go, string camPoint = "", float scale = 1f)
    {
        // A null avatar destroys the scene; sceneBox is then null, so the rest of the method is
        // skipped.
        if (go == null)
        {
            DestroySceneBox();
        }
        else
            CheckSceneBox();

        if (sceneBox != null)
        {
            sceneBox.SetAvatar(go, camPoint, scale);
            animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                //Model包含在GO子层级，实例的GO是空容器
                animator = go.GetComponentInChildren<Animator>();
            }

            // Light probes are turned off on every renderer under the avatar.
            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            if (renders != null)
            {
                foreach (var item in renders)
                {
                    item.useLightProbes = false;
                }
            }

            dragAble = sceneBox.GetComponentInChildren<DragRotatable>();
            if (dragAble)
            {
                // The drag rotates the Animator's object when one was found, otherwise the avatar
                // root.
                if (animator == null)
                {
                    dragAble.TargetObj = go;
                }
                else
                {
                    dragAble.TargetObj = animator.gameObject;
                }
                dragAble.ScreenTarget = this.Target;
            }
        }
    }

    public void AddAvatar(GameObject go, string camPoint = "", float scale = 1f)
    {
        if (go == null)
        {
            DestroySceneBox();
        }
        else
            CheckSceneBox();

        if (sceneBox != null)
        {
            // Unlike SetAvatar, this leaves renderers and the drag target untouched, but animator
            // is still replaced with the added avatar's, so PlayAni and OnClick act on the latest
            // one.
            sceneBox.AddAvatar(go, camPoint, scale);
            animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                //Model包含在GO子层级，实例的GO是空容器
                animator = go.GetComponentInChildren<Animator>();
            }
        }
    }

    #endregion

    /// <summary>
    /// Name of the Lua function run once per fast straight drag; when empty, drags are only
    /// forwarded to the DragRotatable.
    /// </summary>
    public string luaFunction;
    private DragRotatable dragAble;

    private Vector2 beginPos;
    private Vector2 lastPos;
    public int clipDis = 100;   // 判定为快速滑动切换的滑动距离阈值
    private bool mbClip = false;    // 快速裁剪标识
    private bool mCallClipFunc = false; // 只调用一次脚本

    void OnPress()
    {
        // Without a current touch the stroke is not armed, so OnDrag will not run the Lua
        // function.
        if (UICamera.currentTouch == null)
        {
            mbClip = false;
            return;
        }
        this.beginPos = UICamera.currentTouch.pos;
        this.lastPos = this.beginPos;
        mbClip = true;
        mCallClipFunc = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (mbClip && !string.IsNullOrEmpty(luaFunction))
        {
            if (UICamera.currentTouch == null)
                return;

            Vector2 curPos = UICamera.currentTouch.pos;

            // Distances are compared squared: with clipDis 100 the stroke must be at least 100
            // pixels (10000 squared) from beginPos. Samples that did not move, and the first
            // sample after beginPos, only update lastPos.
            if ((beginPos - curPos).sqrMagnitude < clipDis * clipDis 
                || curPos == lastPos || lastPos == beginPos)
            {
                this.lastPos = curPos;
                return;
            }

            // Dot of the latest step with the overall stroke direction. Example: begin (0,0), last
            // (120,0), cur (130,0) gives (10,0)·(120,0) = 1200, so the stroke goes on and the
            // function runs if it has not yet; a step back to (110,0) gives -200, which restarts
            // the stroke at the current point and re-arms it.
            float dot = Vector2.Dot(curPos - lastPos, lastPos - beginPos);

            if (dot < 0)    // 开始反向滑动了
            {
                beginPos = curPos;
                lastPos = curPos;
                mCallClipFunc = false;
            }
            else
            {
                lastPos = curPos;
                if (!mCallClipFunc)
                {
                    LuaSystem.Instance().CacheCall(luaFunction);
                    mCallClipFunc = true;
                }
            }
        }

        // Rotation dragging is forwarded whether or not the swipe check ran.
        if (dragAble != null)
            dragAble.OnDrag(delta);
    }

    void OnDragEnd()
    {
        if (dragAble != null)
            dragAble.OnDragEnd();
    }    

    #region Trigger Animation

    Animator animator;

    public void PlayAni(string ani)
    {
        if (animator != null)
        {
            // Zero transition time, layer 0 and normalized time 0: switches at once and plays the
            // state from its start.
            animator.CrossFade(ani, 0f, 0, 0f);
        }
    }

    void OnClick()
    {
        if (!IsPlayAniOnClick)
            return;

        if (animator != null)
        {
            // Acts only while the base layer is in Idle; Random.Range with ints excludes the upper
            // bound, so the state is Spell0_0, Spell0_1 or Spell0_2.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                animator.CrossFade("Spell0_" + UnityEngine.Random.Range(0, 3), 0f, 0, 0f);
            }
        }
    }
    #endregion

    public void DestroyDrag()
    {
        DragRotatable dr = sceneBox.GetComponentInChildren<DragRotatable>();
        if (dr)
        {
            UnityEngine.Object.Destroy(dr);
        }
    }

    public void SetPosition(Vector3 pos)
    {
        sceneBox.transform.position = pos;
    }

    /// <summary>
    /// Destroys the scene and also clears and hides Target, so no old render texture stays visible.
    /// </summary>
    public void OnSceneBoxDestroy()
    {
        if (sceneBox != null)
        {
            GameObject.Destroy(sceneBox.gameObject);
        }

        sceneBox = null;

        Target.mainTexture = null;
        Target.enabled = false;
    }
    #region Animation

    public void SetAction(string action, bool flag, Vector3 dir)
    {
        if (sceneBox != null)
        {
            // Acts on the first Animator under ShowPosition, which need not be the recorded
            // animator.
            Animator anim = sceneBox.ShowPosition.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                // The avatar is turned to face dir; the bool parameter and the state both use the
                // name given in action.
                anim.transform.rotation = Quaternion.LookRotation(dir);
                anim.SetBool(action, flag);
                anim.CrossFade(action, 0f);
            }
        }
    }

    /// <summary>
    /// Spells for slots 1 to 5: slot0, slot1, slot2, the ultimate and the prologue spell. Filled
    /// only while entry 0 is null, so later calls reuse the first filled set, even for another
    /// avatar.
    /// </summary>
    private NormalSpellBase[] clickableSpells = new NormalSpellBase[5];
    // 显示技能
    public void SetSpellShow(GameObject objAvatar, int idxSpell)
    {
        // idxSpell is 1-based; values outside 1 to 5 are ignored.
        if (idxSpell < 1 || idxSpell > 5)
            return;

        Warrior warrior = objAvatar.GetComponent<Warrior>();
        if (warrior != null)
        {
            if (warrior.animator == null)
            {
                // Lets the warrior drive the Animator recorded by SetAvatar or AddAvatar.
                warrior.animator = this.animator;
            }

            if (clickableSpells[0] == null && warrior.spellFilter)
            {
                SpellFilter sf = warrior.spellFilter;
                clickableSpells[0] = sf.slot0;
                clickableSpells[1] = sf.slot1;
                clickableSpells[2] = sf.slot2;
                clickableSpells[3] = sf.ultimateSpell;
                clickableSpells[4] = sf.prologueSpell;
            }

            // Any running spell is interrupted first; an empty slot interrupts without casting.
            warrior.InterruptCurrentSpell();

            // cast spell-N
            if (clickableSpells[idxSpell-1])
            {
                clickableSpells[idxSpell - 1].Cast(warrior);
            }
        }
    }

    #endregion

    public LuaInterface.LuaTable luaTable;

    public void OnTooltip(bool show)
    {
        if(luaTable == null)
        {
            return;
        }

        // The table's OnTooltip function is called with the table itself as first argument,
        // followed by show.
        LuaInterface.LuaFunction func = luaTable.RawGetFunc("OnTooltip");
        if(func != null)
        {
            func.Call(luaTable, show);
        }
    }
}
