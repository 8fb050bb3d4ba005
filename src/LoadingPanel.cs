/*
 * Drives the loading screen: it picks a random tip and background, eases a progress bar toward a
 * target set by SetProgress, and on Hide resets the bar and notifies Lua. The static isLoading
 * flag, set by Show and cleared by Hide, gates the per-frame animation. Curtain separately shows
 * the loading root for a timed transition and runs a callback midway.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class LoadingPanel : PanelLogic
{
    public delegate void OnLoadFinished();

    public static LoadingPanel Instance { get; private set; }
    public static bool isLoading { get; private set; }
	public static Texture iosLoadingBg;

	public UILabel lblInfo;
    public UILabel lblProgress;
    public UISlider sldProgress;
    public UILabel lblTips;
	public UITexture texBackground;
	public BoxCollider boxCollider;
	public TextAsset TipsAsset;
	public string[] LoadingTexList;
	public GameObject goLoading;					//加载界面根节点
    
	/// <summary>
	/// Filled from the values of the dictionary read from TipsAsset.
	/// </summary>
	List<string> tipsList = new List<string>();

	/// <summary>
	/// Value the slider eases toward. It is set only by SetProgress step 1 and reset to 0 by Hide.
	/// </summary>
	float targetProgress;
    public float sldSpeed = 5.0f;
	bool isPicLoadedByInit = false;  //广告图片是否在游戏启动时加载
	private UIButton btnRepair;

    void Awake()
    {
        Instance = this;

		ByteReader br = new ByteReader(TipsAsset);
		Dictionary<string, string> tipsMap = br.ReadDictionary();
		tipsList = tipsMap.Values.ToList();

		// The repair button is optional. When found with a UIButton, a click opens repair and the
		// button is made active.
		var t = NGUITools.FindChild(gameObject, "btnRepair");
		if(t)
		{
			btnRepair = t.GetComponent<UIButton>();
			if (btnRepair) {
				EventDelegate.Callback callback = () => {
					PlatformUtils.ShowRepairApplication();
				};
				btnRepair.onClick.Add(new EventDelegate(callback));
				btnRepair.gameObject.SetActive(true);
			}
		}
    }

	public void ShowCheckBgStyle()
	{
		// The channel type as an int sets the label group's offset in portrait mode only. For
		// example, k=23 gives k%20=3, so x=3*2-20=-14 and y=3*10-500=-470.
		int k = (int)GameConfig.Instance.channelType;
		//图片切换时把加载进度条的文字整体做相应位置变化
		if (GameConfig.IsPortraitScreen)
			lblInfo.transform.parent.localPosition = new Vector3 ((k % 20) * 2 - 20, (k % 20) * 10 - 500, 0f);
	}

    void OnDestroy()
    {
        // Clears the singleton so callers' null checks and Curtain see no panel after destruction.
        Instance = null;
    }

    protected override void OnOpen()
    {
        Show();
        // OnOpen's own Show has just picked a background, so the next Show keeps it and clears
        // this flag.
        isPicLoadedByInit = true;
    }

    protected override void OnClose()
    {
    }

    void Update()
    {
        if (!isLoading)
            return;

        float curProgress = sldProgress.value;
        if (Mathf.Abs(curProgress - targetProgress) < 0.001f)
            return;
        // Moves a fraction deltaTime*sldSpeed of the remaining gap each frame. For example, from 0
        // toward 1 with deltaTime 0.02 and speed 5 the fraction is 0.1, giving 0.1, then 0.19, and
        // so on. The label shows a whole percentage.
        curProgress = Mathf.Lerp(curProgress, targetProgress, Time.deltaTime * sldSpeed);
        sldProgress.value = curProgress;
        lblProgress.text = curProgress.ToString("P0");
    }

    public void Show(OnLoadFinished onFinished = null)
    {
        isLoading = true;
        // Cancels any running curtain and resets its guard so a later Curtain can start.
        this.StopAllCoroutines();
        duringTransition = false;

        if(boxCollider != null)
            boxCollider.enabled = true;

        if (tipsList.Count > 0)
        {
            int k = UnityEngine.Random.Range(0, tipsList.Count);
            if(lblTips != null)
                lblTips.text = tipsList[k];
        }

		float startProgress = 0.0f;
        if(sldProgress != null)
            sldProgress.value = startProgress;
        if(lblProgress != null)
            lblProgress.text = startProgress.ToString("P0");

		if (goLoading != null)
			goLoading.SetActive (true);

		if (isPicLoadedByInit)
		{
			//在游戏启动时加载的图片直接显示出来
			isPicLoadedByInit = false;
		}
		else
		{
			bool flag = false;

			//取出广告列表随机取出一个图片
			if (!flag && LoadingTexList.Length > 0)
			{
				// The int upper bound is exclusive, so the range is -1 to Length-1. With 3
				// entries, each of the 4 outcomes is equally likely, and -1 chooses iosLoadingBg
				// when it is set.
				int k = UnityEngine.Random.Range(-1, LoadingTexList.Length);
				if (k == -1)
				{
					flag = true;
				}
				else
				{
					string texKey = LoadingTexList[k];
					if (!string.IsNullOrEmpty(texKey))
					{
						UITextureTemplate temp = TemplateDict<string, UITextureTemplate>.GetTemplate(texKey);
						if (temp != null && texBackground != null)
							texBackground.MainTexture = new TextureEx(temp.assetPath, null);
					}
				}
			}

			//最终显示的图
			if (flag && texBackground != null && iosLoadingBg != null)
			{
				texBackground.mainTexture = iosLoadingBg;
			}
		}

        // The callback runs synchronously once the screen is set up.
        if (onFinished != null)
            onFinished();
    }

    public void Hide()
    {
        if(boxCollider != null)
            boxCollider.enabled = false;

        // Target and slider both reset to 0, so the next Show starts from an empty bar.
        targetProgress = 0.0f;
        if(sldProgress != null)
            sldProgress.value = targetProgress;
        if(lblProgress != null)
            lblProgress.text = targetProgress.ToString("P0");

		if (goLoading != null)
			goLoading.SetActive (false);

        // Stops Update's animation, then tells Lua that loading has finished.
        isLoading = false;

		LuaSystem.Instance().CacheCall(LuaFunctions.OnFinishLoading);
    }

    public void SetInfo(string info)
    {
		lblInfo.text = info;
    }

    public void SetProgress(int step, float progress)
    {
        if (step == 1)
        {
            // 1:load scene
            targetProgress = progress;
        }
    }

	static public void Curtain(System.Action onFinished = null)
	{
		// Without a panel nothing happens, and onFinished is never called.
		if (Instance == null)
			return;

		Instance.DoCurtain (true, onFinished);
	}

	bool duringTransition = false; // cooldown for goLoading's visibility transition

	void DoCurtain(bool bOn, System.Action onFinished = null)
	{
		// Calls made while a curtain runs are dropped, along with their callbacks.
		if (duringTransition)
			return;

		StartCoroutine (DoCurtain (onFinished));
	}

	IEnumerator DoCurtain(System.Action onFinished)
	{
		duringTransition = true;

		goLoading.SetActive (true);
		// The callback runs 2 seconds in, and the root hides 0.5 seconds later, 2.5 seconds in
		// total.
		yield return new WaitForSeconds (2.0f);

		if (onFinished != null) {
			onFinished ();
		}

		yield return new WaitForSeconds (0.5f);
		goLoading.SetActive (false);
		duringTransition = false;
	}
}
