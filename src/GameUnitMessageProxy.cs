/*
 * Re-exposes a GameUnit's signals as C# events that other objects subscribe to, and runs delayed
 * callbacks on its own coroutines. Start forwards the unit's onGetDamage into onGetDamageEvent,
 * OnDead raises onDeadEvent, and OnDestroy raises onDestroyEvent once before dropping every
 * subscriber and unhooking from the unit.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameUnitMessageProxy : MonoBehaviour
{
	public event Action onDeadEvent;

	public event Action onDestroyEvent;

	public event Action<GetDamageEventParam> onGetDamageEvent;

	private void Start()
	{
		GameUnit unit = GetComponent<GameUnit>();
		if (unit == null)
		{
			return;
		}
		unit.onGetDamage += OnGetDamage;
	}

	/// <summary>
	/// The coroutine belongs to this component, so if it is destroyed before the time elapses the
	/// callback never runs.
	/// </summary>
	public void ExecuteAfter(Action callback, float time)
	{
		StartCoroutine(ExecuteAfterCoroutine(callback, time));
	}

	private IEnumerator ExecuteAfterCoroutine(Action callback, float time)
	{
		yield return new WaitForSeconds(time);
		if (callback != null)
		{
			callback();
		}
	}

	private void OnDestroy()
	{
		if (this.onDestroyEvent != null)
		{
			this.onDestroyEvent();
		}
		// Subscribers are cleared only after onDestroyEvent has fired, so they hear it exactly
		// once.
		this.onDeadEvent = null;
		this.onDestroyEvent = null;
		this.onGetDamageEvent = null;
		GameUnit unit = GetComponent<GameUnit>();
		if (unit == null)
		{
			return;
		}
		unit.onGetDamage -= OnGetDamage;
	}

	private void OnDead()
	{
		if (this.onDeadEvent != null)
		{
			this.onDeadEvent();
		}
	}

	private void OnGetDamage(GetDamageEventParam getDmgEventParam)
	{
		if (this.onGetDamageEvent != null)
		{
			this.onGetDamageEvent(getDmgEventParam);
		}
	}
}
