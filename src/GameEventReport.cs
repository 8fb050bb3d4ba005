/*
 * Reports app pause and resume to the game server from one persistent object created by Setup. A
 * resume records the time, and the next pause sends the player id with the seconds since that
 * resume. Nothing is sent until a main player with a positive pid exists.
 */
using System;
using UnityEngine;

public class GameEventReport : MonoBehaviour
{
    static GameEventReport instance;
    public enum EventType
    {
        OnPause = 60,
        OnResume = 61,
    }
  
    static GameEventReport() { }
    public static void Setup()
    {
        if (instance == null)
        {
            GameObject root = GameObject.Find("_GameEventReport");
            if (root == null)
                root = new GameObject("_GameEventReport");

            root.AddComponent<GameEventReport>();
            DontDestroyOnLoad(root);
        }
    }

    /// <summary>
    /// Ticks of the last resume. A value of 0 means no resume has been seen, so a pause before any
    /// resume reports 0 seconds.
    /// </summary>
    long lastResumeStemp = 0;

    public bool isOnlineServer
    {
        get { return Player.mainPlayer != null && Player.mainPlayer.pid > 0; }
     }

    /// <summary>
    /// Only the first component registers itself. Any later one destroys itself but leaves its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (isOnlineServer)
            {
                // Example: resuming and then pausing 90 seconds later with pid 1001 sends
                // "1001,90".
                int sec = lastResumeStemp == 0 ? 0 : (int)DateTime.Now.Subtract(new DateTime(lastResumeStemp)).TotalSeconds;
                string param = string.Format("{0},{1}", Player.mainPlayer.pid, sec);
                ReportToServer(EventType.OnPause, param);
            }
        }
        else
        {
            lastResumeStemp = DateTime.Now.Ticks;
            if (isOnlineServer)
            {
                string param = string.Format("{0}", Player.mainPlayer.pid);
                ReportToServer(EventType.OnResume, param);
            }
        }
    }

    /// <summary>
    /// When the post object is null nothing is sent. Request exceptions are only logged, so a
    /// failed report never breaks pause handling.
    /// </summary>
    void ReportToServer(EventType etype, string param)
    {
        var obj = WebRequest.MakePostObject("elbevioLog/report", "type", (int)etype, "param", param);
        if (obj == null)
            return;
        try
        {
            HttpWebResponseUtility.CreatePostHttpResponse(obj.url, obj.postData, 2000);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }

}
