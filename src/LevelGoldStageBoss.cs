/*
 * Makes a gold-stage boss that ignores knockback, and walks it along a chain of waypoints.
 * LevelGoldStageBossAI polls every 0.2 seconds. While a waypoint remains, it moves the unit toward
 * that point; on arrival it notifies the waypoint and moves on to the next one. Once the chain
 * runs out, it hides the voiceover panel, summarizes the level, disables the PvE controller and
 * deactivates the boss. LevelGoldStageBossGoldConfig holds serializable drop tuning.
 */
using System;
using UnityEngine;

public class LevelGoldStageBoss : Creature
{
    /// <summary>
    /// Both reactions are empty overrides, so hits and throws never displace this boss.
    /// </summary>
    public override void HitBack(GameUnit source, float v)
    {
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }
}


public class LevelGoldStageBossAI : MonoBehaviour
{
    public LevelGoldStageBossWaypoint waypoint;
    GameUnit gameunit;

    float updateTimer;

    void Start()
    {
        // Without a GameUnit the component disables itself, so Update never runs against a missing
        // unit.
        gameunit = GetComponent<GameUnit>();
        if (gameunit == null)
        {
            enabled = false;
            return;
        }
    }

    void Update()
    {
        // Throttle: the work below runs only when the countdown expires, and then the countdown is
        // re-armed to 0.2 s.
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
        {
            return;
        }
        updateTimer = 0.2f;

        if (waypoint == null)
        {
            UIUtility.HidePanel("VoiceoverLablePanel");

            LevelLoader.Instance.SummarizeLevel(null);

            if (ControllerPvE.Instance != null)
            {
                ControllerPvE.Instance.enabled = false;
            }

            this.gameObject.SetActive(false);
            enabled = false;

            return;            
        }

        // After arrival the timer is set longer. There is a 3 s pause before heading to the next
        // point, or 1 s before the null-waypoint branch ends the level.
        if (gameunit.CheckPosition(waypoint.transform.position))
        {
            waypoint.SendMessage("OnWaypointReach", SendMessageOptions.DontRequireReceiver);
            waypoint = waypoint.nextWaypoint;
            if (waypoint == null)
            {
                updateTimer = 1f;
            }
            else
            {
                updateTimer = 3f;
            }
        }
        else
        {
            gameunit.RunTo(waypoint.transform.position, 0.8f, false);
        }               
    }

    void OnDead()
    {
        UIUtility.HidePanel("VoiceoverLablePanel");
        enabled = false;
    }
}

[Serializable]
public class LevelGoldStageBossGoldConfig
{
    public float goldDropPerc;
    public float loseHpPerc = 0.1f;
}
