// Stands in for NGUI's UIPlaySound: plays a clip when its object is clicked, enabled or disabled, as its trigger says.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnEnable, OnDisable }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	void OnEnable() { if (trigger == Trigger.OnEnable) NGUITools.PlaySound(audioClip, volume, pitch); }

	void OnDisable() { if (trigger == Trigger.OnDisable) NGUITools.PlaySound(audioClip, volume, pitch); }

	void OnClick() { if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume, pitch); }
}
