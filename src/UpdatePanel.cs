/*
 * Drives the update and loading screen: main and sub progress bars, download-size labels, a tips
 * label, a version label and an optional repair button. Awake caches the full bar widths and wires
 * the button. A coroutine then waits until GameConfig data exists before showing the controls.
 * Later calls update progress, switch the layout once checking starts, and fetch localized strings
 * by LocalText index.
 */
using System.Collections.Generic;
using UnityEngine;


public class UpdatePanel : MonoBehaviour
{
	public UIWidget      widMainProgress;
	public UIWidget      widSubProgress;
	public UILabel       lblMainProgress;
	public UILabel       lblSubProgress;
	public UILabel       lblTips;
	public UILabel       lblVersion;
	public GameObject    objCtrl;
	public GameObject    objVersion;
	public Texture    	 texBgIT; //ios专用

	UITexture   texBg;

	UIButton    btnRepair;

	/// <summary>
	/// Full bar widths read in Awake; progress values scale these down.
	/// </summary>
	float mainPGWidth;
	float subPGWidth;

    /// <summary>
    /// Format strings indexed by the ordinal of LocalText.
    /// </summary>
    public List<string> localTexts = new List<string>();

    public enum LocalText
    {
        App_Upgrade_Request,
        Yes,
        No,
        Alert_Title,
        DownloadOn3G_Request,
        Err_GetCfg_Failed,
        Err_Network_NotReachable,
        Err_AppVersion_MissingMatch,
        Err_ResVersion_MissingMatch,
        DownloadFaile_UserCanel,
        Retry,
    }

	void Awake()
	{
		mainPGWidth = widMainProgress.width;
		subPGWidth  = widSubProgress.width;

        Transform texListBg = NGUITools.FindChild(gameObject, "TextureBg");
		if (texListBg)
		{
			texBg = texListBg.gameObject.GetComponent<UITexture>();

			if (texBg)
			{
				// The TextureBg texture is also handed to LoadingPanel.iosLoadingBg.
				LoadingPanel.iosLoadingBg = texBg.mainTexture;
			}
		}

		Transform tfRepair = NGUITools.FindChild(gameObject, "btnRepair");

		if (tfRepair)
		{
			btnRepair = tfRepair.GetComponent<UIButton>();

			if (btnRepair)
			{
                btnRepair.onClick.Add(new EventDelegate(()=>PlatformUtils.ShowRepairApplication()));
			}
		}


		// The controls stay in SetCheckInitState's hidden state until the coroutine sees
		// GameConfig.Instance and its gameConfigData.
		StartCoroutine(WaitShowCheckBgStyle());
	}

	public System.Collections.IEnumerator WaitShowCheckBgStyle()
	{  
		// 检测时需要根据不同渠道切换所使用的检测用背景界面
		while (GameConfig.Instance == null || GameConfig.Instance.gameConfigData == null)
		{
			yield return null;
		}

		SetCheckInitState(true);
	}

	//避免连接之前显示任何奇怪的东西
	public void SetCheckInitState(bool show)
	{
		objCtrl.SetActive(show);
		objVersion.SetActive(show);
		lblTips.gameObject.SetActive(show);

        if (btnRepair != null)
        {
            btnRepair.gameObject.SetActive(show);
        }

        if (texBg)
        {
            texBg.gameObject.SetActive(show);
        }
	}

	//点击连接之后显示特殊界面(会根据不同渠道显示不同界面)
	public void ShowCheckBgStyle()
	{
		int ctype = (int)GameConfig.Instance.channelType;
		if (GameConfig.IsPortraitScreen)
		{
			// ct lies in 0..19 for a non-negative channel type. For example, channel 23 gives ct =
			// 3, which puts objCtrl at (-14, -470) and sets the label alpha to 0.97.
			int ct = ctype % 20;
			objCtrl.transform.localPosition = new Vector3(ct * 2 - 20, ct * 10 - 500, 0);
			objVersion.transform.localPosition = new Vector3(ct * 2 - 20, ct * 10, 0);
			lblTips.transform.localPosition = new Vector3(ct * 2 - 20, ct * 10, 0);
			lblMainProgress.color = new Color(1, 1, 1, 1 - ct/100.0f);
		}
		NGUITools.SetActiveChildren(objVersion, false);
		NGUITools.SetActiveChildren(objCtrl, false);
		lblMainProgress.gameObject.SetActive(true);

		if (btnRepair != null)
		{
			btnRepair.gameObject.SetActive(false);
		}
	}

	public void SetProgress(float mainPrec, float subPrec, string tips)
	{
        if (!objCtrl.activeInHierarchy)
        {
            objCtrl.SetActive(true);
        }


		// set progress
		widMainProgress.width = (int)(mainPGWidth * mainPrec);
		widSubProgress.width  = (int)(subPrec * subPGWidth);

        // set percentage
        lblMainProgress.text = string.Format("{0}/{1}", (int)(mainPrec * 100), 100);
        lblSubProgress.text = string.Format("{0}/{1}", (int)(subPrec * 100), 100);
	}

	public void SetDownloadProgress(long download, long total, string tips)
	{
        if (!objCtrl.activeInHierarchy)
        {
            objCtrl.SetActive(true);
        }

		// Above 1048576 bytes the label shows MB, otherwise KB, with one decimal. For example,
		// 3145728 of 6291456 bytes shows "3.0/6.0MB".
		float prec = (float)download / (float)total;
		float mainPerc     = prec;

		// main progress
		widMainProgress.width = (int)(mainPGWidth* mainPerc);
        if (total > 1048576)
        {
            lblMainProgress.text = string.Format("{0:f1}/{1:f1}MB", download/(1024.0*1024.0), total/(1024.0*1024.0));
        }
        else
        {
            lblMainProgress.text = string.Format("{0:f1}/{1:f1}KB", download/1024.0, total/1024.0);
        }
	}

	public void ShowError(string tips)
	{
		Debug.LogError(tips);
	}

	public void SetLocalText(string text)
	{
		lblTips.text = text;
	}

    public string GetLocalText(LocalText txtCode, params string[] args)
    {
        int index = (int)txtCode;

        // An index past the end of localTexts returns an empty string instead of throwing.
        if (index >= localTexts.Count)
        {
            return string.Empty;
        }

        var text_fmt = localTexts[index];
        var result   = string.Format(text_fmt, args);
        return result;
    }

	public void SetVersion(string version)
	{
		objVersion.SetActive(true);
		lblVersion.text = version;
	}
}
