/*
 * Shows timed text labels over target objects, each drawn from a style that sets font, colours, an
 * optional prefix icon and background, and animation curves. AddFloatingText checks the style
 * index, then CreateFloatingText builds or reuses a label, icon and background widget set under
 * the target and configures it from the style. Update then moves, scales and fades each active
 * label by evaluating the curves at its elapsed time. When an entry's time runs out, its widgets
 * are hidden and the entry is pooled under the target's instance id for later reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FloatingTextStyle
{
	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 20;
	public FontStyle fontStyle;
	public Color color = Color.white;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public UILabel.Effect effect;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);

	/// <summary>
	/// Key passed to TextureLoader.LoadUITexture; when null or empty, the style has no prefix icon.
	/// </summary>
	public string prefixIconEntry = string.Empty;

	/// <summary>
	/// Static, so all styles share it: two styles with the same entry key get the same texture
	/// instance.
	/// </summary>
	private static Dictionary<string, TextureEx> prefixIconCache = new Dictionary<string, TextureEx>();
	/// <summary>
	/// Loads on first access and caches the result, including a null result, so a load is attempted
	/// at most once per key.
	/// </summary>
	public TextureEx prefixIcon
	{
		get
		{
			if (string.IsNullOrEmpty(prefixIconEntry)) return null;
			if (!prefixIconCache.ContainsKey(prefixIconEntry))
			{
				prefixIconCache[prefixIconEntry] = TextureLoader.LoadUITexture(prefixIconEntry);
			}

			return prefixIconCache[prefixIconEntry];
		}
	}

	/// <summary>
	/// Icon size in pixels; CreateFloatingText uses it both for the widget size and for its anchor
	/// offsets.
	/// </summary>
	public int prefixIconWidth = 32;
	public int prefixIconHeight = 32;

	public UIAtlas bgAtlas;
	public string bgSpriteName = string.Empty;
	/// <summary>
	/// Pixels the background extends beyond the label on each side; truncated to int when applied.
	/// </summary>
	public Vector2 bgMargin = new Vector2(3f, 3f);
	/// <summary>
	/// The getter prefers the TrueType font when both are set.
	/// </summary>
	public UnityEngine.Object ambigiousFont
	{
		get
		{
			if (trueTypeFont != null)
			{
				return trueTypeFont;
			}

			if (bitmapFont != null)
			{
				return bitmapFont;
			}

			return null;
		}

		// Setting one font kind clears the other; a value of any other type, including null,
		// leaves both fields unchanged.
		set
		{
			if (value is Font)
			{
				trueTypeFont = value as Font;
				bitmapFont = null;
			}
			else if (value is UIFont)
			{
				bitmapFont = value as UIFont;
				trueTypeFont = null;
			}
		}
	}

	/// <summary>
	/// Base position of the label in the target's local space; the X and Y curve values are added
	/// to it each frame.
	/// </summary>
	public Vector2 startOffset = new Vector2(0f, 20f);
	public AnimationCurve offsetXCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f), new Keyframe(1f, 0) });
	public AnimationCurve offsetYCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f), new Keyframe(1f, 120) });
	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe[] { new Keyframe(1f, 1f), new Keyframe(1f, 0f) });
	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f), new Keyframe(0.25f, 1f) });
}

/// <summary>
/// displaying floating text with animation
/// </summary>
public class HudFloatingText : MonoBehaviour
{
	public FloatingTextStyle[] styles;

	private int counter;
	/// <summary>
	/// Refers to the most recently awakened component; destroying any instance sets it to null.
	/// </summary>
	public static HudFloatingText Instance;

	/// <summary>
	/// Per-label state; the curve fields hold the style's own AnimationCurve objects by reference,
	/// not copies.
	/// </summary>
	protected class FloatingTextEntry
	{
		public int instanceId;
		public float time;
		public Vector2 startOffset;
		public AnimationCurve offsetXCurve;
		public AnimationCurve offsetYCurve;
		public AnimationCurve scaleCurve;
		public AnimationCurve alphaCurve;

		private float _lifetime;
		// Curves the cached _lifetime was computed from; a different set forces a recompute.
		private AnimationCurve[] _lifetimeCurves;
		/// <summary>
		/// Equals the largest last-key time of the four curves, since curve keys are time-ordered.
		/// With the default curves, X, Y and alpha end at 1 and scale at 0.25, so the lifetime is 1
		/// second. A result of 0 is treated as not yet computed, so it is recomputed on every read.
		/// </summary>
		public float lifetime
		{
			get
			{
				if (_lifetime != 0f && _lifetimeCurves != null && _lifetimeCurves[0] == offsetXCurve && _lifetimeCurves[1] == offsetYCurve && _lifetimeCurves[2] == alphaCurve && _lifetimeCurves[3] == scaleCurve)
				{
					return _lifetime;
				}

				Keyframe[] offsetXCurveFrames = offsetXCurve.keys;
				Keyframe[] offsetYCurveFrames = offsetYCurve.keys;
				Keyframe[] alphaCurveFrames = alphaCurve.keys;
				Keyframe[] scaleCurveFrames = scaleCurve.keys;
				// Each curve needs at least one key, or indexing the last frame throws.
				Func<Keyframe[], float> findMaxFrame = (frames) =>
				{
					return frames[frames.Length - 1].time;
				};

				float time2 = Mathf.Max(findMaxFrame(offsetXCurveFrames), Mathf.Max(findMaxFrame(offsetYCurveFrames), Mathf.Max(findMaxFrame(alphaCurveFrames), Mathf.Max(findMaxFrame(scaleCurveFrames)))));
				_lifetime = time2;
				_lifetimeCurves = new AnimationCurve[] { offsetXCurve, offsetYCurve, alphaCurve, scaleCurve };
				return _lifetime;
			}

		}

		public UILabel label;
		public UITexture prefixIcon;
		public UISprite bgSprite;
	}

	List<FloatingTextEntry> floatingEntries = new List<FloatingTextEntry>();
	/// <summary>
	/// Pooled entries keyed by target instance id; their widgets are children of that target, so
	/// they are only reused for the same object.
	/// </summary>
	Dictionary<int, List<FloatingTextEntry>> ununsedEntries = new Dictionary<int, List<FloatingTextEntry>>();

	private List<FloatingTextEntry> tempList = new List<FloatingTextEntry>();
	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Drops references to all active and pooled entries without deactivating or destroying their
	/// widgets.
	/// </summary>
	public void Clear()
	{
		floatingEntries.Clear();
		foreach (var kv in ununsedEntries)
		{
			if (kv.Value != null)
			{
				kv.Value.Clear();
			}
		}
		ununsedEntries.Clear();
	}

	/// <summary>
	/// targetObject must be non-null, since its instance id is read on both paths.
	/// </summary>
	private FloatingTextEntry CreateFloatingText(GameObject targetObject, int styleIndex = 0, TextureEx prefixIcon = null)
	{
		FloatingTextStyle style = styles[styleIndex];
		FloatingTextEntry entry = null;

		if (ununsedEntries.Count > 0)
		{
			var id = targetObject.GetInstanceID();
			List<FloatingTextEntry> list = null;
			ununsedEntries.TryGetValue(id, out list);
			if (list != null && list.Count > 0)
			{
				// Takes the last pooled entry so removal from the list is cheap, then reactivates
				// the three widgets that recycling hid.
				entry = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				NGUITools.SetActive(entry.bgSprite.gameObject, true);
				NGUITools.SetActive(entry.label.gameObject, true);
				NGUITools.SetActive(entry.prefixIcon.gameObject, true);
			}
			else
			{
				entry = new FloatingTextEntry();
				entry.instanceId = targetObject.GetInstanceID();
				entry.bgSprite = NGUITools.AddWidget<UISprite>(targetObject, int.MaxValue);
				entry.bgSprite.name = counter.ToString();
				entry.label = NGUITools.AddWidget<UILabel>(targetObject, int.MaxValue);
				entry.label.name = counter.ToString();
				entry.prefixIcon = NGUITools.AddWidget<UITexture>(targetObject, int.MaxValue);
				entry.prefixIcon.name = counter.ToString();
				// Anchors the icon's left and right edges to the label's left edge and its top and
				// bottom to the label's vertical centre; the absolute offsets set below give it
				// its size.
				entry.prefixIcon.SetAnchor(entry.label.gameObject);
				entry.prefixIcon.leftAnchor.relative = 0f;
				entry.prefixIcon.rightAnchor.relative = 0f;
				entry.prefixIcon.bottomAnchor.relative = 0.5f;
				entry.prefixIcon.topAnchor.relative = 0.5f;

				// Stretches the background over the label's full rectangle; the bgMargin offsets
				// below then widen it.
				entry.bgSprite.SetAnchor(entry.label.gameObject);
				entry.bgSprite.leftAnchor.relative = 0f;
				entry.bgSprite.rightAnchor.relative = 1f;
				entry.bgSprite.bottomAnchor.relative = 0f;
				entry.bgSprite.topAnchor.relative = 1f;

				counter++;
			}
		}
		else
		{
			entry = new FloatingTextEntry();
			entry.instanceId = targetObject.GetInstanceID();
			entry.bgSprite = NGUITools.AddWidget<UISprite>(targetObject, int.MaxValue);
			entry.bgSprite.name = counter.ToString();
			entry.label = NGUITools.AddWidget<UILabel>(targetObject, int.MaxValue);
			entry.label.name = counter.ToString();

			// prefix icon
			entry.prefixIcon = NGUITools.AddWidget<UITexture>(targetObject, int.MaxValue);
			entry.prefixIcon.name = counter.ToString();
			entry.prefixIcon.SetAnchor(entry.label.gameObject);
			entry.prefixIcon.leftAnchor.relative = 0f;
			entry.prefixIcon.rightAnchor.relative = 0f;
			entry.prefixIcon.bottomAnchor.relative = 0.5f;
			entry.prefixIcon.topAnchor.relative = 0.5f;

			entry.bgSprite.SetAnchor(entry.label.gameObject);
			entry.bgSprite.leftAnchor.relative = 0f;
			entry.bgSprite.rightAnchor.relative = 1f;
			entry.bgSprite.bottomAnchor.relative = 0f;
			entry.bgSprite.topAnchor.relative = 1f;
			counter++;
		}
		// Every setting below is reapplied on both paths, so a pooled entry takes on the current
		// style even if it last used another.
		entry.time = Time.time;

		entry.startOffset = style.startOffset;
		entry.offsetXCurve = style.offsetXCurve;
		entry.offsetYCurve = style.offsetYCurve;
		entry.alphaCurve = style.alphaCurve;
		entry.scaleCurve = style.scaleCurve;

		// bg sprite
		entry.bgSprite.depth = NGUITools.CalculateNextDepth(targetObject);
		entry.bgSprite.type = UIBasicSprite.Type.Sliced;
		entry.bgSprite.atlas = style.bgAtlas;
		entry.bgSprite.spriteName = style.bgSpriteName;
		// For example, a margin of (3, 3) makes the background 3 pixels larger than the label on
		// every side.
		entry.bgSprite.leftAnchor.absolute = -(int)style.bgMargin.x;
		entry.bgSprite.rightAnchor.absolute = (int)style.bgMargin.x;
		entry.bgSprite.bottomAnchor.absolute = -(int)style.bgMargin.y;
		entry.bgSprite.topAnchor.absolute = (int)style.bgMargin.y;

		// label
		entry.label.depth = entry.bgSprite.depth + 1;
		entry.label.ambigiousFont = style.ambigiousFont;
		entry.label.fontSize = style.fontSize;
		entry.label.fontStyle = style.fontStyle;
		entry.label.color = style.color;
		entry.label.applyGradient = style.applyGradient;
		entry.label.gradientTop = style.gradientTop;
		entry.label.gradientBottom = style.gradientBottom;
		entry.label.effectStyle = style.effect;
		entry.label.effectColor = style.effectColor;
		entry.label.effectDistance = style.effectDistance;
		entry.label.overflowMethod = UILabel.Overflow.ResizeFreely;
		// Starts nearly invisible so the label does not appear at full size before the first
		// Update applies the scale curve.
		entry.label.cachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

		// prefix icon
		entry.prefixIcon.depth = entry.bgSprite.depth + 1;
		// With a 32×32 icon, the offsets are left -32, bottom -16 and top 16, placing the icon
		// just left of the label and centred on it. Integer halving of an odd height, such as 33,
		// yields ±16.
		entry.prefixIcon.leftAnchor.absolute = -style.prefixIconWidth;
		entry.prefixIcon.bottomAnchor.absolute = -style.prefixIconHeight / 2;
		entry.prefixIcon.topAnchor.absolute = style.prefixIconHeight / 2;

		// Applies the changed anchor offsets now rather than waiting for NGUI's next anchor pass.
		entry.prefixIcon.ResetAnchors();
		entry.prefixIcon.UpdateAnchors();

		entry.prefixIcon.width = style.prefixIconWidth;
		entry.prefixIcon.height = style.prefixIconHeight;
		entry.prefixIcon.MainTexture = style.prefixIcon;

		return entry;
	}

	/// <summary>
	/// Hides the widgets instead of destroying them, so CreateFloatingText can reactivate them for
	/// the same target.
	/// </summary>
	private void RecycleFloatingTextEntry(FloatingTextEntry entry)
	{
		floatingEntries.Remove(entry);
		if (!ununsedEntries.ContainsKey(entry.instanceId))
		{
			ununsedEntries[entry.instanceId] = new List<FloatingTextEntry>();
		}

		ununsedEntries[entry.instanceId].Add(entry);

		NGUITools.SetActive(entry.label.gameObject, false);
		NGUITools.SetActive(entry.prefixIcon.gameObject, false);
		NGUITools.SetActive(entry.bgSprite.gameObject, false);
	}

	/// <summary>
	/// Silently does nothing when the component is disabled, no styles exist, or styleIndex is out
	/// of range.
	/// </summary>
	public void AddFloatingText(GameObject targetObject, string text, int styleIndex)
	{
		if (!enabled)
		{
			return;
		}

		if (styles == null || styles.Length == 0)
		{
			return;
		}

		if (styleIndex < 0 || styleIndex >= styles.Length)
		{
			return;
		}

		float nowTime = Time.time;
		var floatingEntry = CreateFloatingText(targetObject, styleIndex);
		floatingEntry.time = nowTime;
		floatingEntry.label.alpha = 1f;
		floatingEntry.label.text = text;
		floatingEntries.Add(floatingEntry);
		// Keeps entries in ascending start-time order, oldest first.
		floatingEntries.Sort(new Comparison<FloatingTextEntry>(Comparison));
	}

	static int Comparison(FloatingTextEntry a, FloatingTextEntry b)
	{
		return a.time.CompareTo(b.time);
	}

	/// <summary>
	/// Walks the list backwards so that removing the current entry, directly or through recycling,
	/// does not shift entries not yet visited.
	/// </summary>
	void Update()
	{
		if (floatingEntries == null || floatingEntries.Count <= 0)
		{
			return;
		}

		var nowTime = Time.time;
		int count = floatingEntries.Count;
		int index = count;
		while (index > 0)
		{
			FloatingTextEntry entry = floatingEntries[--index];

			// Widgets destroyed elsewhere, such as with their target, compare equal to null; such
			// entries are dropped without being pooled.
			if (entry.label == null || entry.bgSprite == null || entry.prefixIcon == null)
			{
				floatingEntries.RemoveAt(index);
				continue;
			}

			// Elapsed seconds since the entry was shown; all curves are evaluated at this time.
			float time = nowTime - entry.time;
			if (time > entry.lifetime)
			{
				RecycleFloatingTextEntry(entry);
				continue;
			}

			float alpha = entry.alphaCurve.Evaluate(time);
			float actScale = entry.scaleCurve.Evaluate(time);
			entry.label.alpha = alpha;
			// Floors the scale at the same 0.001 used at creation, so the label never collapses to
			// zero.
			if (actScale < 0.001f)
				actScale = 0.001f;
			entry.label.cachedTransform.localScale = new Vector3(actScale, actScale, actScale);
			float xOffset = entry.offsetXCurve.Evaluate(time);
			float yOffset = entry.offsetYCurve.Evaluate(time);
			// For example, with startOffset (0, 20) and a Y curve value of 60, the label sits at
			// local Y 80.
			entry.label.cachedTransform.localPosition = new Vector3(entry.startOffset.x + xOffset, entry.startOffset.y + yOffset, 0f);
		}
	}
}
