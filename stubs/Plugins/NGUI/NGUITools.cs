// Stands in for NGUI's NGUITools: helpers to add children, widgets and components, activate, find and destroy objects
// and play sounds, with the project's FindChild, PlayGroupTween, PlayAllGroupTween, StopUITween and SetChild.
using UnityEngine;

public static class NGUITools
{
	static AudioListener mListener;

	// the volume of the UI's sounds, kept between runs
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		if (mListener == null || !mListener.enabled || !mListener.gameObject.activeInHierarchy)
		{
			mListener = Object.FindObjectOfType<AudioListener>();
			if (mListener == null)
			{
				Camera cam = Camera.main;
				if (cam == null) return null;
				mListener = cam.gameObject.AddComponent<AudioListener>();
			}
		}
		AudioSource source = AddMissingComponent<AudioSource>(mListener.gameObject);
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	// a copy of the prefab under the parent, at the parent's origin
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) SetChild(parent, go);
		return go;
	}

	// makes the object a child of the parent, at the parent's origin and on its layer
	public static void SetChild(GameObject parent, GameObject child)
	{
		Transform t = child.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		child.layer = parent.layer;
	}

	// a new child holding a widget of the given kind; int.MaxValue puts it above the widgets already there
	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		if (depth == int.MaxValue) depth = CalculateNextDepth(go);
		GameObject child = new GameObject(typeof(T).Name);
		SetChild(go, child);
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// the child of that name or path, else the first descendant of that name
	public static Transform FindChild(GameObject parent, string name)
	{
		if (parent == null) return null;
		Transform found = parent.transform.Find(name);
		if (found != null) return found;
		foreach (Transform child in parent.transform)
		{
			found = FindChild(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go) { return go.transform.root.gameObject; }

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		foreach (Transform child in t) Object.Destroy(child.gameObject);
	}

	public static Color ApplyPMA(Color c)
	{
		return new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
	}

	// restarts the tweens of the group on the object and below it
	public static void PlayGroupTween(GameObject go, int group = 0)
	{
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true))
			if (tw.tweenGroup == group) Restart(tw);
	}

	// restarts every tween on the object and below it
	public static void PlayAllGroupTween(GameObject go)
	{
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true)) Restart(tw);
	}

	static void Restart(UITweener tw)
	{
		tw.PlayForward();
		tw.ResetToBeginning();
	}

	// stops the tweens on the object and below it, where they are or, with toEnd, at their end
	public static void StopUITween(GameObject go, bool toEnd = true)
	{
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true))
		{
			if (toEnd) tw.Sample(1f, true);
			tw.enabled = false;
		}
	}

	// the bounds of the widgets below content, in relativeTo's space
	internal static bool CalculateBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), 0f);
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), 0f);
			}
			any = true;
		}
		if (!any) min = max = Vector3.zero;
		return any;
	}
}
