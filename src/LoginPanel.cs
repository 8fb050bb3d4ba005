/*
 * Drives the login screen in three layouts chosen by the static style field: an
 * account-and-password form, a set of platform SDK login buttons, and an unattended mode that logs
 * in with the device ID. The login paths meet in LoginProcessEx, which asks the configured login
 * URL for a server token in up to three attempts, and then in LoginProcess, which saves the chosen
 * server, hands the name and tokens to the Lua OnLoginBegin function and starts a watcher that
 * calls PlatformUtils.OnUserEnterServer once the player has loaded. OnOpen picks a default server
 * if none is set and fills the visible layout, and ShowCurServerData refreshes labels and stored
 * credentials whenever the server changes. The coroutines share bWait, serverToken and
 * tokenThirdParty; ClearToken resets them and stops running coroutines before a new SDK login
 * begins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LuaInterface;
using System;


public class LoginPanel : PanelLogic
{
    

   
    /// <summary>
    /// Shape of the JSON reply from the login URL, filled by JsonHelper.ToObject in LoginProcessEx;
    /// only token is read here, and an empty token counts as a failed attempt.
    /// </summary>
    private class WebRespond
    {
        public int code;
        public string token = string.Empty;
        public string unionid = string.Empty;
        public string access_token = string.Empty;
        public Account account;
    }

    /// <summary>
    /// Selects which layout OnOpen builds; read from the static style field, so it applies to the
    /// next panel opened.
    /// </summary>
    public enum PanelStyle
    {
        Normal,         //普通登陆界面
        ThirdParty,     //第三方登陆界面
        Cloud_Test,     //云测界面,直接开始连接服务器，不需要输入任何信息
    }

    /// <summary>
    /// Found by name in OnOpen; ShowCheckBgStyle hides it again.
    /// </summary>
    private UIButton btnRepair = null;
    
    /// <summary>
    /// Set at the end of OnOpen, so it stays null until a panel has opened.
    /// </summary>
    public static LoginPanel Instance = null;
    /// <summary>
    /// Guards against starting CheckEnterServer twice; set in LoginProcess and reset on each
    /// OnOpen.
    /// </summary>
    private static bool isCheckingEnterServer = false;
    /// <summary>
    /// Static so ShowWithStyle can set it before the panel exists; OnOpen, LoginProcess and
    /// ShowCurServerData all branch on it.
    /// </summary>
    public static PanelStyle style = PanelStyle.Normal;

    //normal style game object
    public GameObject normalStyleObj = null;
    public ServerListPanel serverListPanel = null;
    public UIInput AccountInput = null;
    public UIInput PasswordInput = null;
    public UIButton btnQuickLogin = null;
    public UILabel lblServerName = null;
    public UILabel lblVersion = null;

    //---------------------
    //third game object
    public GameObject thirdPartyStyleObj = null;
    public UILabel lblThirdPartyServerName = null;

    private GameObject loginBtn = null;
    private GameObject loginChoose = null;
    private GameObject loginBtnBack = null;
    private GameObject loginItunes = null;
    private GameObject loginTencentBtn = null;
    private GameObject loginWeChatBtn = null;
    private GameObject loginGuestBtn = null;
    private GameObject loginEVVATRABtn = null;
    private GameObject loginAgreeBtn = null;
    private GameObject loginAgreePanel1 = null;
    private GameObject loginAgreePanel2 = null;
    private UIToggle loginAgreeCheck = null;
    private GameObject objChangeLogin = null;
    private GameObject objQQWXGroup = null;
    
    /// <summary>
    /// Three-second gate in LoginProcess so repeated calls within that window are ignored.
    /// </summary>
    private CTimer wait = new CTimer();
    /// <summary>
    /// True while LoginProcessEx has a request in flight; other coroutines check it to avoid a
    /// second concurrent request.
    /// </summary>
    private bool bWait = false;

    /// <summary>
    /// PlayerPrefs key templates filled with the server id, so credentials are stored per server;
    /// id 7 gives "AccountName_7" and "AccountPassword_7".
    /// </summary>
    public static string accountSetName = "AccountName_{0}";
    public static string passSetName = "AccountPassword_{0}";
    /// <summary>
    /// The style must be stored before ShowPanel, because OnOpen reads it to decide which layout to
    /// build.
    /// </summary>
    public static void ShowWithStyle(PanelStyle style)
    {
        LoginPanel.style = style;
        UIUtility.ShowPanel("LoginPanel");
    }

    protected override void OnOpen()
    {
        #region 优化代码
        // The logo prefab path comes from the Lua GetLogoPath function for the current channel; an
        // empty path leaves the point empty.
        Transform logoTransform = NGUITools.FindChild(this.gameObject, "LogoPoint");
        if (logoTransform)
        {
            string logoPath = (string)LuaSystem.Instance().CacheCall("GetLogoPath", GameConfig.Instance.channelType.ToString())[0];
            if (!string.IsNullOrEmpty(logoPath))
            {
                // Loading is asynchronous, so the callback checks logoTransform again in case the
                // panel was destroyed before the asset arrived.
                AssetLoader.Load(logoPath, (obj) =>
                {
                    if (obj == null) return;
                    if (logoTransform == null) return;
                    GameObject go = MonoBehaviour.Instantiate(obj) as GameObject;
                    go.SetLayerRecursively(logoTransform.gameObject.layer);
                    go.transform.AttachTo(logoTransform);                    
                });
            }
        }
        #endregion

        Transform transBtnRepair = NGUITools.FindChild(this.gameObject, "btnRepair");
        if (transBtnRepair)
        {
            btnRepair = transBtnRepair.GetComponent<UIButton>();
            if (btnRepair)
            {
                btnRepair.onClick.Add(new EventDelegate(() =>
                {
                    PlatformUtils.ShowRepairApplication();
                }));
                btnRepair.gameObject.SetActive(true);
            }
        }

        // With no server chosen yet, the server list is fetched and a default picked: the first
        // recommended id looked up in serverList, otherwise the first entry of list; if both are
        // empty nothing is selected.
        if (GameConfig.Instance.currentServer == null)
        {
            GameConfig.Instance.InitServerList((isOk) => { 
                if (isOk)
                {
                    GameConfig.ServerConfigData curServerData = null;
                    if (GameConfig.Instance.serverListConfigData.recommond.Count != 0)
                    {
                        string id = GameConfig.Instance.serverListConfigData.recommond[0];
                        GameConfig.Instance.serverListConfigData.serverList.TryGetValue(id, out curServerData);
                    } else if (GameConfig.Instance.serverListConfigData.list.Count != 0)
                    {
                        curServerData = GameConfig.Instance.serverListConfigData.list[0];
                    }
                    if (curServerData != null) ShowCurServerData(curServerData);

                    // Cloud test login starts here when the server list had to be loaded, and in
                    // the branch below when a server was already set.
                    if (style == PanelStyle.Cloud_Test && GameConfig.Instance.currentServer != null)
                    {
                        StartCoroutine(CloudTestLogin());
                    }
                }
            });
        }

        if (style == PanelStyle.Normal)
        {
            InitNormalStyle();
        }
        else if (style == PanelStyle.ThirdParty)
        {
            InitThirdPartyStyle();
        }
        else if (style == PanelStyle.Cloud_Test && GameConfig.Instance.currentServer != null)
        {
            StartCoroutine(CloudTestLogin());
        }

        // Runs for every style, so lblVersion must be assigned even when the normal layout is
        // hidden.
        lblVersion.text = GameConfig.Instance.sAppVersion.ToString();
        LoginPanel.isCheckingEnterServer = false;
        LoginPanel.Instance = this;
        GameConfig.StartReCheckConfigVersion();
        funcOpenWnd.Call(this);
    }

    protected override void OnClose()
    {

    }

    #region Normal Login
    /// <summary>
    /// Restores the saved account and password for the current server; with no saved account it
    /// falls back to whatever AccountInput already holds, and an empty password is shown as "pass".
    /// </summary>
    void InitNormalStyle()
    {
        thirdPartyStyleObj.SetActive(false);
        normalStyleObj.SetActive(true);
        string account = string.Empty;
        if (GameConfig.Instance.currentServer != null)
        {
            account = UnityEngine.PlayerPrefs.GetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), AccountInput.value);
        }
        
        if (String.IsNullOrEmpty(account))
        {
            AccountInput.value = string.Empty;
        }
        else
        {
            AccountInput.value = account;
        }
        
        string password = string.Empty;
        if (GameConfig.Instance.currentServer != null)
        {
            password = UnityEngine.PlayerPrefs.GetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), string.Empty);
        }
        PasswordInput.value = String.IsNullOrEmpty(password) ? "pass" : password;

        if (GameConfig.Instance.currentServer != null)
        {
            ShowCurServerData(GameConfig.Instance.currentServer);
        }
    }

    /// <summary>
    /// Checks the server status first and shows a message instead of logging in when the check
    /// fails: an open-time notice for unopened servers, a maintenance notice, or error string "4"
    /// otherwise.
    /// </summary>
    IEnumerator StartWebAuthWithPass(string name, string password)
    {
        int checkServerStatus = -1;
        yield return StartCoroutine(GameConfig.Instance.CheckServerStatus((isOk) =>
            {
                if (isOk) checkServerStatus = 0;
            }));
        if (checkServerStatus == -1)
        {
            if (GameConfig.Instance.currentServer.status == (byte)GameConfig.ServerStatus.UnOpend)
            {
                MessageBoxPanel.Show(string.Format(GameLocalization.GetValue("ui_server_status_open_time"), GameConfig.Instance.currentServer.openAt), string.Empty, MessageBoxButtonTypes.OK);
            }
            else if (GameConfig.Instance.currentServer.status == (byte)GameConfig.ServerStatus.Maintenance)
            {
                MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_status_maintenance_time"), string.Empty, MessageBoxButtonTypes.OK);
            }
            else
            {
                MessageBoxPanel.Show(GameLocalization.GetErrorString("4"), string.Empty, MessageBoxButtonTypes.OK);
            }
            yield break;
        }


        // Requests a server token only if none is held and no request is running; a non-empty
        // password means a typed account name, otherwise the platform account name is used.
        if (!bWait && string.IsNullOrEmpty(serverToken))
        {
            yield return StartCoroutine(LoginProcessEx(!string.IsNullOrEmpty(password) ? name : PlatformUtils.GetAcountName()));
        }
        
        // LoginProcess gets the full platform account name when no password was given, so the
        // third-party path sends a different name here than it used for the token request.
        if (!string.IsNullOrEmpty(serverToken))
        {            
            LoginProcess(!string.IsNullOrEmpty(password) ? name : PlatformUtils.GetFullPlatformAccountName());
        }
    }

    /// <summary>
    /// Logs in with the device ID as the account name, skipping every input field.
    /// </summary>
    private IEnumerator CloudTestLogin()
    {
        yield return StartCoroutine(LoginProcessEx(LuaHelp.DeviceID));
        LoginProcess(LuaHelp.DeviceID);
    }

    /// <summary>
    /// Proceeds only with a server token and outside the three-second window of a previous call; in
    /// the normal layout the trimmed inputs are saved under the per-server keys before the name and
    /// tokens go to Lua.
    /// </summary>
    void LoginProcess(string name)
    {
        if (wait.IsActive() && !wait.IsTimeOut()) return;
        if (string.IsNullOrEmpty(serverToken)) return;

        wait.StartUp(3);  //3秒超时

        if (style == PanelStyle.Normal)
        {
            UnityEngine.PlayerPrefs.SetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), AccountInput.value.Trim());
            UnityEngine.PlayerPrefs.SetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), PasswordInput.value.Trim());
        }
        GameClient.account.name = name;
        GameSetting.SetLastServer(JsonHelper.ToJson(GameConfig.Instance.currentServer));

        //设置对应的service server call , avatar server call 和 asset server call
        GameConfig.SetCurrentServer(GameConfig.Instance.currentServer);
        LuaSystem.Instance().CacheCall("OnLoginBegin", name, serverToken, PlatformUtils.GetToken());
        // The watcher runs on GameProcedure rather than on this panel, so it survives the panel
        // closing and is not stopped by ClearToken's StopAllCoroutines.
        if (!LoginPanel.isCheckingEnterServer)
        {
            LoginPanel.isCheckingEnterServer = true;
            GameProcedure.Instance().StartCoroutine(CheckEnterServer());
        }
    }


    /// <summary>
    /// Waits two seconds, then polls every 0.1 seconds until the scene has left login and
    /// registration, nothing is loading and the main player's hero data has a level, and only then
    /// reports entry to the platform.
    /// </summary>
    public IEnumerator CheckEnterServer()
    {
        yield return new WaitForSeconds(2);
        while (Scene.entry == Scene.LOGIN_ID ||
            Scene.entry == Scene.REGIST_ID ||
            Scene.isLoading ||
            LoadingPanel.isLoading ||
            Player.mainPlayer == null ||
            Player.mainPlayer.HeroData == null ||
            Player.mainPlayer.HeroData.rawget("level") == null
            )
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        PlatformUtils.OnUserEnterServer();
    }

    /// <summary>
    /// Moves focus to the password field once the account has been entered.
    /// </summary>
    public void OnInputAccount()
    {
        PasswordInput.isSelected = true;
    }

    /// <summary>
    /// Checks server, account and password in that order and shows the first missing one; clicks
    /// within 0.5 seconds of the last are dropped.
    /// </summary>
    public void OnClickLogin()
    {
        if (GameConfig.Instance.currentServer == null)
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_server"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        string name = AccountInput.value.Trim();
        if (String.IsNullOrEmpty(name))
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_account"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        string pwd = PasswordInput.value.Trim();
        if (String.IsNullOrEmpty(pwd))
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_pwd"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        if (LuaHelp.CheckQuickClickTime(0.5f))
        {
            return;
        }

        StartCoroutine(StartWebAuthWithPass(name, pwd));
    }

    public void OnClickQuickLogin()
    {
    }

    /// <summary>
    /// A Lua OnClickLoginServer function returning true takes over the click; otherwise the
    /// built-in server list opens.
    /// </summary>
    public void OnClicSeverList()
    {
        LuaInterface.LuaFunction func = Singleton<LuaScriptMgr>.Instance.GetLuaFunction("OnClickLoginServer");
        if (func != null && (bool)func.Call()[0])
        {
            return;
        }

        serverListPanel.Show();
    }

    /// <summary>
    /// Stores the given server as current and refreshes the visible layout; null clears the labels,
    /// and in the normal layout also the inputs.
    /// </summary>
    public void ShowCurServerData(GameConfig.ServerConfigData curServerData)
    {
        GameConfig.Instance.currentServer = curServerData;
        if (GameConfig.Instance.currentServer == null)
        {
            if (style == PanelStyle.Normal)
            {
                lblServerName.text = string.Empty;
                AccountInput.value = string.Empty;
                PasswordInput.value = string.Empty;
            }
            else
            {
                lblThirdPartyServerName.text = string.Empty;
            }
            
        }
        else
        {
            if (style == PanelStyle.Normal)
            {
                lblServerName.text = GameConfig.Instance.currentServer.name;
                string account = string.Empty;
                if (GameConfig.Instance.currentServer != null)
                {
                    account = UnityEngine.PlayerPrefs.GetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), string.Empty);
                }

                if (String.IsNullOrEmpty(account))
                {
                    AccountInput.value = string.Empty;
                }
                else
                {
                    AccountInput.value = account;
                }
                
                string pwd = string.Empty;
                if (GameConfig.Instance.currentServer != null)
                {
                    pwd = UnityEngine.PlayerPrefs.GetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), string.Empty);
                }
                PasswordInput.value = String.IsNullOrEmpty(pwd) ? "pass" : pwd;
            }
            else
            {
                lblThirdPartyServerName.text = GameConfig.Instance.currentServer.name;                
            }
            //登陆界面的状态图片
            Transform transState = NGUITools.FindChild(this.gameObject, "LoginChoose");
            if (transState != null)
            {
                transState = NGUITools.FindChild(transState.gameObject, "State");
                if (transState != null)
                {
                    UITexture uiTextureState = transState.GetComponent<UITexture>();
                    // The state image key is "login_state" plus the server status, so status 2
                    // looks up "login_state2" in the texture templates.
                    string tempState = "login_state" + (curServerData.status).ToString();
                    LuaInterface.LuaTable uiTextureState_Data = TemplateLuaData.GetUITextureTemplateData(tempState);
                    if (uiTextureState != null && uiTextureState_Data != null)
                    {
                        uiTextureState.MainTexture = new TextureEx((string)uiTextureState_Data["assetPath"]);
                    }
                }
            }
        }
    }
    #endregion



    #region ThirdParty Login
    /// <summary>
    /// Each child is looked up only while its field is still null, so calling this again neither
    /// repeats the search nor adds a second click handler to the agreement buttons.
    /// </summary>
    public void InitThirdPartyStyle()
    {
        thirdPartyStyleObj.SetActive(true);
        normalStyleObj.SetActive(false);

        Transform temp = null;

        //登陆 和 兑换按钮
        if (loginBtn == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "LoginButton");
            if (temp)
            {
                loginBtn = temp.gameObject;
            }
        }

        if (objChangeLogin == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "ChangeLogin");
            if (temp)
            {
                objChangeLogin = temp.gameObject;
                objChangeLogin.SetActive(false);
            }
        }

        //服务器选择
        if (loginChoose == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "LoginChoose");
            if (temp)
            {
                loginChoose = temp.gameObject;
            }
        }

        //苹果返回登陆按钮
        if (loginBtnBack == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "BackItunes");
            if (temp)
            {
                loginBtnBack = temp.gameObject;
            }
        }

        //苹果一键登陆
        if (loginItunes == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "ItunesLogin");
            if (temp)
            {
                loginItunes = temp.gameObject;
            }
        }

        //腾迅登陆按钮
        if (loginTencentBtn == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "QQButton");
            if (temp)
            {
                loginTencentBtn = temp.gameObject;
            }
        }

        //微信登陆按钮
        if (loginWeChatBtn == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "WeiXinButton");
            if (temp)
            {
                loginWeChatBtn = temp.gameObject;
            }
        }

        //游客登陆按钮
        if (loginGuestBtn == null)
        {
           temp = NGUITools.FindChild(thirdPartyStyleObj, "GuestButton");
            if (temp)
            {
                loginGuestBtn = temp.gameObject;
            }
        }
        
        //官方账号登陆按钮
        if (loginEVVATRABtn == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "OfficialButton");
            if (temp)
            {
                loginEVVATRABtn = temp.gameObject;
            }
        }

        //协议剧情按钮
        if (loginAgreeBtn == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "BtnAgreement");
            if (temp)
            {
                loginAgreeBtn = temp.gameObject;
            }
        }

        //协议界面1面板
        if (loginAgreePanel1 == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "AgreementPanel");
            if (temp)
            {
                loginAgreePanel1 = temp.gameObject;
                temp = NGUITools.FindChild(loginAgreePanel1, "BtnConfirm");
                if (temp)
                {
                    UIButton uiButton = temp.GetComponent<UIButton>();
                    if (uiButton)
                    {
                        // Confirming the agreement ticks the agreement toggle, which
                        // OnClickThirdPartyEnterGame requires before entering.
                        uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(() =>
                        {
                            if (loginAgreeCheck != null)
                            {
                                //一揽子需求，登陆协议选项默认的选中状态
                                loginAgreeCheck.value = true;
                            }
                        })));
                        uiButton.gameObject.SetActive(true);
                    }
                }

                temp = NGUITools.FindChild(loginAgreePanel1, "BtnDisagree");
                if (temp)
                {
                    UIButton uiButton = temp.GetComponent<UIButton>();
                    if (uiButton)
                    {
                        // Declining clears the toggle again, so entering is blocked until the
                        // player confirms.
                        uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(() =>
                        {
                            if (loginAgreeCheck != null)
                            {
                                loginAgreeCheck.value = false;
                            }
                        })));
                        uiButton.gameObject.SetActive(true);
                    }
                }
            }
        }
       
        //协议界面2面板
        if (loginAgreePanel2 == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "ConcealPanel");
            if (temp)
            {
                loginAgreePanel2 = temp.gameObject;
                temp = NGUITools.FindChild(loginAgreePanel2, "BtnConfirm");
                if (temp)
                {
                    UIButton uiButton = temp.GetComponent<UIButton>();
                    if (uiButton)
                    {
                        uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(() =>
                        {
                            if (loginAgreeCheck != null)
                            {
                                //一揽子需求，登陆协议选项默认的选中状态
                                loginAgreeCheck.value = true;
                            }
                        })));
                        uiButton.gameObject.SetActive(true);
                    }
                }

                temp = NGUITools.FindChild(loginAgreePanel2, "BtnDisagree");
                if (temp)
                {
                    UIButton uiButton = temp.GetComponent<UIButton>();
                    if (uiButton)
                    {
                        uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(() =>
                        {
                            if (loginAgreeCheck != null)
                            {
                                loginAgreeCheck.value = false;
                            }
                        })));
                        uiButton.gameObject.SetActive(true);
                    }
                }
               
            }
        }

        //协议选中按钮
        if (loginAgreeCheck == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "ToggleAgree");
            if (temp)
            {
                loginAgreeCheck = temp.gameObject.GetComponent<UIToggle>();
            }
        }

        //QQ微信组合登陆
        if (objQQWXGroup == null)
        {
            temp = NGUITools.FindChild(thirdPartyStyleObj, "QQWeiXinLogin");
            if (temp)
            {
                objQQWXGroup = temp.gameObject;
            }
        }


        // Resets the button layout to the default: the Itunes login and back buttons hidden,
        // server choice and login button shown.
        if (loginItunes)
        {
            loginItunes.SetActive(false);
        }

        if (loginBtnBack)
        {
            loginBtnBack.SetActive(false);
        }

        if (loginChoose)
        {
            loginChoose.SetActive(true);
        }

        if (loginBtn)
        {
            loginBtn.SetActive(true);
        }
        
        // Starts the SDK login right away, so the token can be ready before the player presses
        // enter.
        ShowThirdPartyLogin();

        if (GameConfig.Instance.currentServer != null)
        {
            ShowCurServerData(GameConfig.Instance.currentServer);
        }
    }

    /// <summary>
    /// 审核背景控制
    /// </summary>
    public void ShowCheckBgStyle()
    {
        // Shifts the layout and button alpha by the channel number modulo 20; for channel 23 the
        // remainder is 3, giving portrait position (-525.5, -120), landscape position (-30, 6) and
        // alpha 0.97.
        int in_channel = (int)GameConfig.Instance.channelType;

        if (GameConfig.IsPortraitScreen)
            thirdPartyStyleObj.transform.localPosition = new Vector3(in_channel % 20 * 1.5f - 530f, in_channel % 20 * 10 - 150, 0);
        else
            thirdPartyStyleObj.transform.localPosition = new Vector3(-(in_channel % 20) * 10, in_channel % 20 * 2, 0);

        if (loginBtn)
        {
            UIButton btn = loginBtn.GetComponent<UIButton>();
            if (btn)
            {
                btn.defaultColor = new Color(1, 1, 1, 1 - in_channel % 20 / 100.0f);
            }
        }


        // Hides the scene box, repair button and notice button and shows the Logo_IOSCheck texture
        // with the iOS loading background instead.
        Transform temp = NGUITools.FindChild(this.gameObject, "SceneBox");
        if (temp) temp.gameObject.SetActive(false);

        temp = NGUITools.FindChild(this.gameObject, "Logo_IOSCheck");
        if (temp)
        {
            UITexture logo = temp.gameObject.GetComponent<UITexture>();
            if (logo)
            {
                logo.mainTexture = LoadingPanel.iosLoadingBg;
            }
            temp.gameObject.SetActive(true);
        }
        // 审核屏蔽登录时的维修按钮
        if (btnRepair != null) btnRepair.gameObject.SetActive(false);

        temp = NGUITools.FindChild(this.gameObject, "BtnNotice");
        if (temp) temp.gameObject.SetActive(false);
    }



    public void ShowThirdPartyLogin()
    {
        StartCoroutine(StartLogin());
    }
    #endregion


    #region 公共方法
    /// <summary>
    /// Static so SDK callbacks can reset the first LoginPanel found; stopping its coroutines can
    /// interrupt LoginProcessEx before it clears bWait, so bWait is reset here as well.
    /// </summary>
    public static void ClearToken()
    {
        LoginPanel panel = UnityEngine.Object.FindObjectOfType<LoginPanel>();
        if (panel != null)
        {
            panel.StopAllCoroutines();
            panel.bWait = false;
            panel.tokenThirdParty = String.Empty;
            panel.serverToken = String.Empty;
        }
    }

    /// <summary>
    /// Platform token saved after a successful server token request; OnClickThirdPartyEnterGame
    /// uses it to decide between entering the game and restarting the SDK login.
    /// </summary>
    string tokenThirdParty = string.Empty;

    private void OnLoginFinishWithToken(string token)
    {
        tokenThirdParty = token;
        if (string.IsNullOrEmpty(token))
        {
            return;
        }
    }

    /// <summary>
    /// Requests a server token with the platform account name, then records the platform token.
    /// </summary>
    IEnumerator PreCheckLogin()
    {
        yield return StartCoroutine(LoginProcessEx(PlatformUtils.GetAcountName()));

        OnLoginFinishWithToken(PlatformUtils.GetToken());
    }

    /// <summary>
    /// Initialises the platform first if its login plugin is not ready, and starts the SDK login
    /// when no account name is known; it then waits frame by frame, with no time limit, until all
    /// plugins are ready and a platform token exists.
    /// </summary>
    IEnumerator StartLogin()
    {
        if (!PlatformUtils.isLoginPluginReadied)
        {
            yield return StartCoroutine(GameConfig.Instance.InitPlatform());
            if (PlatformUtils.GetAcountName() == string.Empty)
            {
                PlatformUtils.StartLogin();
            }
        }
        else
        {
            if (PlatformUtils.GetAcountName() == string.Empty)
            {
                PlatformUtils.StartLogin();
            }
        }
        while (!PlatformUtils.isAllPluginReadied || string.IsNullOrEmpty(PlatformUtils.GetToken()))
        {
            yield return 0;
        }



        // Gives up if a token request is already running rather than starting a second one.
        if (bWait) yield break;
        yield return StartCoroutine(LoginProcessEx(PlatformUtils.GetAcountName()));

        // A failed server token request logs the player out of the SDK, so the next attempt starts
        // from a fresh SDK login.
        if (string.IsNullOrEmpty(serverToken))
        {
            PlatformUtils.LogoutSDK();
            yield break;
        }
       
        //但登陆验证成功以后，执行下面的信息
        OnLoginFinishWithToken(PlatformUtils.GetToken());
    }

    string serverToken = string.Empty;

    public string ServerToken
    {
        get { return serverToken; }
        set { serverToken = value; }
    }

    /// <summary>
    /// serverToken is cleared first, so callers see an empty token whenever all attempts fail or no
    /// login URL is configured.
    /// </summary>
    IEnumerator LoginProcessEx(string name)
    {
        if (bWait) yield break;

        bWait = true;
        serverToken = string.Empty;
        if (!string.IsNullOrEmpty(GameConfig.Instance.gameConfigData.login))
        {
            int times = 3;
            while (times > 0)
            {
                // The request is the login URL plus "?uid=", the escaped name, "&token=", the
                // escaped platform token, then "&" and the shared URL parameters.
                WWW www = new WWW(GameConfig.Instance.gameConfigData.login + "?uid=" + WWW.EscapeURL(name) + "&token=" + WWW.EscapeURL(PlatformUtils.GetToken()) + "&" + GameConfig.Instance.urlConfigParam);
                while (!www.isDone) yield return 0;
                // A reply that parses with a non-empty token ends the loop; a reply without one
                // shows a message and retries, and a transport error only logs and retries.
                if (string.IsNullOrEmpty(www.error))
                {
                    WebRespond temp = JsonHelper.ToObject<WebRespond>(www.text);
                    if (temp != null && temp.token.Length > 0)
                    {
                        serverToken = temp.token;
                        www.Dispose();
                        break;
                    }
                    MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_login_check_token_error"));
                    Debug.LogError("Login Fail Token Empty!");
                }
                else
                {
                    Debug.LogError("Login Fail: " + www.error);
                }
                www.Dispose();
                times--;
            }
        }
        else
        {
            Debug.LogError("Login url is empty!");
        }
        bWait = false;
    }

    /// <summary>
    /// Needs a platform token first; passes an empty password so StartWebAuthWithPass uses the
    /// platform account names.
    /// </summary>
    IEnumerator LoginGameServerByTorlaZoToken()
    {
        if (string.IsNullOrEmpty(tokenThirdParty)) yield break;
        string name = PlatformUtils.GetFullPlatformAccountName();
        StartCoroutine(StartWebAuthWithPass(name, string.Empty));
    }
    #endregion

    #region GameDef Events

    /// <summary>
    /// Checks the agreement toggle, then the server, then the 0.5-second click limit; without a
    /// platform token it restarts the SDK login instead of entering.
    /// </summary>
    public void OnClickThirdPartyEnterGame()
    {
        if (loginAgreeCheck != null && !loginAgreeCheck.value)
        {
            MessageBoxPanel.Show(TemplateLuaData.GetMessageFromLua("errorAgreeCheck"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        if (GameConfig.Instance.currentServer == null)
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_server"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        if (LuaHelp.CheckQuickClickTime(0.5f))
        {
            return;
        }

        if (string.IsNullOrEmpty(tokenThirdParty))
        {
            ShowThirdPartyLogin();
            return;
        }

        StartCoroutine(LoginGameServerByTorlaZoToken());
    }

    /// <summary>
    /// Click gate shared by all SDK login buttons, so pressing one blocks the others until its
    /// window ends: two seconds, or one for the Itunes back button.
    /// </summary>
    CTimer clickWait = new CTimer();


    //腾迅账号登陆按钮
    public void OnClickTencentEnterGame()
    {
        if (clickWait.IsActive() && (!clickWait.IsTimeOut()))
            return;

        clickWait.StartUp(2);

        // Resetting state comes before StartLogin because ClearToken stops every coroutine on the
        // panel it finds, which would also stop a login started earlier.
        ClearToken();

        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);
        IOSUtils.bGuestLogin = false;

        PlatformUtils.LoginTencentSDK();
        StartCoroutine(StartLogin());
    }

    //微信账号登陆按钮
    public void OnClickWeChatEnterGame()
    {
        if (clickWait.IsActive() && (!clickWait.IsTimeOut()))
            return;

        clickWait.StartUp(2);

        ClearToken();

        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);
        IOSUtils.bGuestLogin = false;

        PlatformUtils.LoginWeChatSDK();
        StartCoroutine(StartLogin());
    }

    //官方账号登陆按钮
    public void OnClickEVVATRAEnterGame()
    {
        if (clickWait.IsActive() && (!clickWait.IsTimeOut()))
            return;
        clickWait.StartUp(2);

        DoEVVATRAEnterGame();
    }

    //官方账户直接登录
    public void DoEVVATRAEnterGame(bool signOut = true)
    {
        ClearToken();

        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);
        IOSUtils.bGuestLogin = false;

        PlatformUtils.LoginZJHYSDK(signOut);
        StartCoroutine(StartLogin());
    }

    //游客登陆按钮
    public void OnClickGuestEnterGame()
    {
        if (clickWait.IsActive() && (!clickWait.IsTimeOut()))
            return;

        clickWait.StartUp(2);

        ClearToken();

        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);

        PlatformUtils.LoginGuestSDK();
        StartCoroutine(StartLogin());

        if (loginItunes)
            loginItunes.SetActive(false);

        if (loginBtnBack)
            loginBtnBack.SetActive(true);

        if (loginChoose)
            loginChoose.SetActive(true);

        if (loginBtn)
            loginBtn.SetActive(true);
    }

    //苹果返回登陆页面按钮
    public void OnClickBackItunesGame()
    {
        if (clickWait.IsActive() && (!clickWait.IsTimeOut()))
            return;
        clickWait.StartUp(1);
        ClearToken();
        PlatformUtils.ClearAcountName();
        if (loginItunes)
            loginItunes.SetActive(true);

        if (loginBtnBack)
            loginBtnBack.SetActive(false);

        if (loginChoose)
            loginChoose.SetActive(false);

        if (loginBtn)
            loginBtn.SetActive(false);
    }
    #endregion
}   
