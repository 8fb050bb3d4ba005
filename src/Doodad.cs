/*
 * Base for level objects that react to units. Trigger enter and exit events are put off to the end
 * of the frame and then passed to the overridable OnEnter and OnExit. They are dropped if the
 * other object was destroyed in the meantime. Subclasses add objectives to the shared list in
 * Awake. Start then registers the object with the current level under the HandleObjective method
 * name, and that method routes each update to the objectives of matching type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Doodad : MonoBehaviour
{
    protected List<Objective> objectives = new List<Objective>();

    /// <summary>
    /// param must be an object array whose first item is the objective type as an int, followed by
    /// its arguments. For {type, unit}, each matching objective that can update receives {unit}. An
    /// array with one item or none is logged and ignored.
    /// </summary>
    protected void HandleObjective(object param)
    {
        object[] param_array = (object[])param;
        if (param_array.Length <= 1)
        {
            Debug.Log("Invalid param " + param + " When handle teleporter's objective.");
            return;
        }

        ObjectiveTypes type = (ObjectiveTypes)((int)param_array[0]);
        object[] res = new object[param_array.Length - 1];
        for (int i = 1; i < param_array.Length; ++i)
        {
            res[i - 1] = param_array[i];
        }

        foreach (Objective objective in objectives)
        {
            if (objective.type != type)
                continue;

            if (objective.CanUpdate())
                objective.Handle(res);
        }
    }

    public virtual void Awake()
    {
        // Puts this object on the Doodad layer via SetLayerRecursively.
        TypeExtention.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Doodad"));
    }

    public virtual void Start()
    {
        // Registration happens only when an objective exists and a level is loaded, so subclasses
        // must fill objectives before Start runs.
        if (objectives.Count > 0 && LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.Regist(this, "HandleObjective");
        }
    }

    //When is teleporter clicked.
    public virtual void OnClick()
    {

    }

    public virtual void OnSelect(bool select)
    {

    }

    public virtual void OnEnter(GameObject other)
    {

    }

    public virtual void OnExit(GameObject other)
    {

    }
    

    public virtual void OnPress()
    {
    }
    public virtual void UnOnPress()
    {
    }
    

    IEnumerator DelayCall(bool bEnter, GameObject other)
    {
        // Waiting until the end of the frame lets the rest of this frame run first. The null check
        // then catches an object destroyed in between.
        yield return new WaitForEndOfFrame();
        if (other == null)
            yield break;

        if (bEnter)
        {
            OnEnter(other);
        }
        else
        {
            OnExit(other);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        StartCoroutine(DelayCall(true, other.gameObject));
    }

    void OnTriggerExit(Collider other)
    {
        StartCoroutine(DelayCall(false, other.gameObject));
    } 
}
