// Stands in for NGUI's UIRoot: the top of the UI, fitting a designed resolution to the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// the project's screen layers of the UI
	public static class List
	{
		// the screen of the ordinary interface panels
		public const int LayerOfInterface = 3;   // UIUtility.DEFAULT_SCREEN
	}

	public int manualWidth = 1280;
	public int manualHeight = 720;
	public bool fitWidth = false;
	public bool fitHeight = true;

	// height of the screen in UI units
	public int activeHeight
	{
		get
		{
			float sw = Mathf.Max(Screen.width, 1), sh = Mathf.Max(Screen.height, 1);
			float byWidth = manualWidth * sh / sw;
			if (fitWidth && fitHeight) return Mathf.RoundToInt(Mathf.Max(byWidth, manualHeight));
			if (fitWidth) return Mathf.RoundToInt(byWidth);
			return manualHeight;
		}
	}

	// UI units per screen pixel
	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(Screen.height, 1); } }
}
