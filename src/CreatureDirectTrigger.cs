// A waypoint of the stage.
using UnityEngine;

/// <summary>
/// Whichever trigger was enabled last is Instance; each enabled trigger switches itself off once
/// the active hero gets within reachDistance.
/// </summary>
public class CreatureDirectTrigger : MonoBehaviour
{
    public static CreatureDirectTrigger Instance;

    public float reachDistance = 1.5f;

    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        Warrior warrior = FightMgr.Instance.activeWarrior;
        if (warrior == null)
        {
            return;
        }
        // Height is dropped before measuring, so a hero 1 m away on the ground but far above or
        // below still reaches the default 1.5 m radius.
        Vector3 gap = warrior.transform.position - transform.position;
        gap.y = 0f;
        if (gap.magnitude <= reachDistance)
        {
            gameObject.SetActive(false);
        }
    }
}
