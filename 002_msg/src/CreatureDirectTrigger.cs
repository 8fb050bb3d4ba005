/*
 * A waypoint of the stage: while one is active, the controlled hero in auto battle runs to it
 * (LevelPveWarriorAI). Once the controlled hero gets there, the waypoint is used up and goes away.
 */
using UnityEngine;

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
        Vector3 gap = warrior.transform.position - transform.position;
        gap.y = 0f;
        if (gap.magnitude <= reachDistance)
        {
            gameObject.SetActive(false);
        }
    }
}
