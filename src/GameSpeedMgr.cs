/*
 * Keeps one global time scale chosen from per-layer speed requests. Each GameSpeedLayer can hold a
 * speed, and the layer with the highest enum value present wins, with Spell on top. The static
 * methods edit the shared table, make sure a hidden manager object exists, and usually apply the
 * result at once. The manager's Update also ends timed pauses started by PauseAWhile and runs
 * their callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GameSpeedMgr : MonoBehaviour {
	private static Dictionary<GameSpeedLayer, float> speedTable = new Dictionary<GameSpeedLayer, float>();
	private static GameSpeedMgr instance = null;

	private static CTimer tPause = new CTimer();
	private static Action CallWhenRecoverFromPause = null;


	/// <summary>
	/// A zero time scale gives a zero frame step, so this is true while a layer set to 0 is the
	/// winning one.
	/// </summary>
	public static bool IsPaused()
	{
		return Time.deltaTime == 0f;
	}

	public static void SetSpeed(GameSpeedLayer layer, float speed)
	{
		if (speed.CompareTo(0f) == 0) {
			UIEffect.Clear();
		}

		speedTable[layer] = speed;
		// Adding the component runs Awake at once, so instance is already set when the check below
		// runs.
		AssureInstance();
		if (instance != null) {
			instance.Update();
		}
	}

	public static void PauseAWhile(float t, float aTimescale, Action action=null)
	{
		// While a timed pause is running, new requests are ignored, and so are their callbacks.
		if ( tPause.IsActive() ) return;

		speedTable[GameSpeedLayer.Spell] = aTimescale;

		// The new scale is not applied here; it takes effect at the manager's next Update.
		tPause.StartUp(t);
		AssureInstance();
		CallWhenRecoverFromPause = action;
	}

	public static void ClearSpeed()
	{
		if (speedTable.Count <= 0) {
			return;
		}
		speedTable.Clear();
		AssureInstance();
		if (instance != null) {
			instance.Update();
		} 
	}

	public static void ResetSpeed(GameSpeedLayer layer)
	{
		speedTable.Remove(layer);
		AssureInstance();
		if (instance != null) {
			instance.Update();
		}
	}


	static void AssureInstance()
	{
		if ( instance == null ) {

			GameObject go = new GameObject("_GameSpeedMgr");
			go.AddComponent<GameSpeedMgr>();
		}
	}


	// Use this for initialization
	void Awake () {
		if (instance != null) {
			GameObject.Destroy(this);
			return;
		}
		instance = this;
	}

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

	// Update is called once per frame
	void Update () {
		// On timeout the Spell entry is dropped and the callback runs before the scale is
		// recomputed below.
		if ( tPause.IsActive() && tPause.IsTimeOut() )
		{
			tPause.Clear();
			speedTable.Remove(GameSpeedLayer.Spell);

			if (CallWhenRecoverFromPause != null)
				CallWhenRecoverFromPause();

		}

		// With CameraVibration at 0.5 and System at 0.2 the scale is 0.2; adding Spell at 0 makes it
		// 0; an empty table gives 1.
		int maxKey = -1;
		foreach(GameSpeedLayer key in speedTable.Keys) {
			if ((int)key > maxKey) {
				maxKey = (int)key;
			}
		}
		if (maxKey == -1) {
			Time.timeScale = 1.0f;
			return;
		} 
		Time.timeScale = speedTable[(GameSpeedLayer)maxKey];
	}
}
