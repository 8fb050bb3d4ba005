// The player's side of the PvP2 (MOBA) map.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one of the level script's selfWarriors under the player's hand: the warrior at activeIndex
/// gets isControlled, becomes FightMgr's active warrior and is followed by the camera, and
/// FightMgr.Instance.Run is driven from Update while such a warrior exists.
/// </summary>
public class ControllerPvP2 : MonoBehaviour
{
    public Camera gameCamera;
    public float distance = 10f;
    public LevelPvP2Script levelScript;
    /// <summary>
    /// Index into warriorsAttending; a value at or past its Count makes activeWarrior null, and
    /// Update then does nothing.
    /// </summary>
    public int activeIndex;

    LookTargetCamera cameraController;
    /// <summary>
    /// The warrior that last received control; TakeControl releases it before the next one takes
    /// over.
    /// </summary>
    Warrior controlled;

    public List<Warrior> warriorsAttending
    {
        get { return levelScript.selfWarriors; }
    }

    public Warrior activeWarrior
    {
        get { return activeIndex < warriorsAttending.Count ? warriorsAttending[activeIndex] : null; }
    }

    void Start()
    {
        GameMode.fightMode = Fight_Mode.PVP;
        cameraController = (gameCamera != null ? gameCamera : Camera.main).gameObject.AddMissingComponent<LookTargetCamera>();
        cameraController.distance = distance;
        Pvp2FightPanel.controller = this;
        UIUtility.ShowPanel("Pvp2FightPanel");
        // The bottom panel receives callbacks rather than values: whether this component is
        // enabled, the current active warrior, and a setter and getter for
        // FightMgr.autoObjectiveWorking.
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    public void SwitchWarrior(int index)
    {
        // Out-of-range, empty or dead slots are ignored and activeIndex keeps its old value.
        if (index < 0 || index >= warriorsAttending.Count || warriorsAttending[index] == null || warriorsAttending[index].isDead)
        {
            return;
        }
        activeIndex = index;
        TakeControl(warriorsAttending[index]);
    }

    void TakeControl(Warrior warrior)
    {
        // The previous warrior loses isControlled and its AI is unpaused so it goes on fighting by
        // itself.
        if (controlled != null)
        {
            controlled.isControlled = false;
            SetAIPause(controlled, false);
        }
        controlled = warrior;
        warrior.isControlled = true;
        // With auto-objective off the new warrior's AI is paused so it does not act for the
        // warrior; with it on the AI keeps running.
        SetAIPause(warrior, !FightMgr.autoObjectiveWorking);
        FightMgr.Instance.activeWarrior = warrior;
        KofJoystickEvent.OnWarriorLoaded(warrior);
        // Places the camera target on the new warrior at once; Update afterwards only sets
        // targetPosition.
        cameraController.UpdateTargetPosImmediate(warrior.transform.position);
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }
    }

    static void SetAIPause(Warrior warrior, bool pause)
    {
        LevelPvP2WarriorAI ai = warrior.GetComponent<LevelPvP2WarriorAI>();
        if (ai != null)
        {
            ai.pause = pause;
        }
    }

    void Update()
    {
        Warrior warrior = activeWarrior;
        if (warrior == null)
        {
            return;
        }
        // When activeIndex, a public field, now names a different warrior than the controlled one,
        // control moves to it unless that warrior is dead; a dead active warrior still gets the
        // pause and camera updates below.
        if (warrior != controlled && !warrior.isDead)
        {
            TakeControl(warrior);
        }
        // Re-applied every frame so toggling auto-objective from the bottom panel takes effect on
        // the current warrior.
        SetAIPause(warrior, !FightMgr.autoObjectiveWorking);
        cameraController.targetPosition = warrior.transform.position;
        FightMgr.Instance.Run();
    }

    void OnDestroy()
    {
        // Clears the panel's static link only if it still points here, so a newer controller that
        // already registered is left alone.
        if (Pvp2FightPanel.controller == this)
        {
            Pvp2FightPanel.controller = null;
        }
    }
}
