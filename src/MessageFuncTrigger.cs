/*
 * A trigger volume that, when the controlling warrior enters it, calls a named method with a
 * string argument on another GameObject through SendMessage and then disables itself. Outside
 * world-boss levels the active warrior must enter. In world-boss levels the script's ActiveWarrior
 * must enter, or any warrior if that script is absent.
 */
using UnityEngine;

public class MessageFuncTrigger : Doodad 
{
    public UnityEngine.GameObject target;

    public string messageFunc;
    public string messageParam;

    #region unity callback
    public override void Awake() 
    {	
        // Adds a sphere collider when none exists, so the object always has a trigger volume.
        if (collider == null)
        {
            gameObject.AddComponent<SphereCollider>();
        }
        collider.isTrigger = true;
    }

    public override void Start() 
    {
        base.Start();

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Doodad"), false);
    }
    #endregion

    public override void OnEnter(GameObject other) 
    {	if (null == other)
        return;
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }
        
        // A non-null LevelWorldBoss.current switches the check from FightMgr's active warrior to
        // the world-boss script's.
        if (LevelWorldBoss.current == null)
        {
            if (FightMgr.Instance.activeWarrior != warrior)
            {
                return;
            }
        }
        else
        {
            if (LevelWorldBossScript.Instance != null
                && LevelWorldBossScript.Instance.ActiveWarrior != warrior)
            {
                return;
            }
        }
        if (!string.IsNullOrEmpty (messageFunc) && target != null) 
        {
            // DontRequireReceiver means a target without a matching method is ignored instead of
            // raising an error.
            target.SendMessage (messageFunc, messageParam, SendMessageOptions.DontRequireReceiver);
        }
        // Disabled even when no message was sent because messageFunc or target is empty.
        enabled = false;
    }
}
