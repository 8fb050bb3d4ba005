/*
 * Base for scene actions: DoAction starts the step, isBusy reports whether it is still running,
 * and the default finishes immediately.
 */
using UnityEngine;


public class SceneActionBase : MonoBehaviour {

    public bool isBusy
    {
        get;
        protected set;
    }

    public virtual void DoAction()
    {
        isBusy = false;
    }
}
