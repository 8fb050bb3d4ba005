/*
 * Runs the game's only HTTP client instance. Callers add key/value parameters with AddSendData,
 * then SendMsg turns them into a signed GET URL and queues it, and Update starts one DoRequest
 * coroutine at a time for the head of the queue. DoRequest downloads the reply with WWW and
 * decodes a code-message-data reply, which may be base64 gzip. It then routes the result to one of
 * four handlers: the success and logged-only paths dequeue the node, the retry path leaves it at
 * the head to run again, and the fatal path empties the queue. Replies without a callback are
 * JSON-decoded into mListRecvMsg, and ProcessListMsg exposes each one through mHashTableRecv to
 * the CMsgHttp handlers, LuaNetHttp and Lua scripts.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using LuaInterface;

public class HttpManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and returned by Instance(); every static helper in LuaNetHttp and
    /// CMsgHttp reaches the manager through it.
    /// </summary>
    private static HttpManager _instance;

    /// <summary>
    /// Parameters for the next request, filled by AddSendData and emptied once SendMsg has queued
    /// them.
    /// </summary>
    private Hashtable mHashTableSend = new Hashtable();

	/// <summary>
	/// Decoded replies waiting for ProcessListMsg, handled first in, first out.
	/// </summary>
	private List<Hashtable> mListRecvMsg = new List<Hashtable>();
    /// <summary>
    /// The message currently being processed, read by GetIntKeyValue, GetStringKeyValue and
    /// LuaNetHttp.ResetLevel. It moves into nested "othermsg" tables during processing and is set
    /// to null after a failure.
    /// </summary>
    public Hashtable mHashTableRecv;

    /// <summary>
    /// Holds one lowercased-key-plus-value string per parameter, kept in step with mHashTableSend,
    /// and is later sorted and joined to build msgsign.
    /// </summary>
    private List<string> mListSendValue = new List<string>();
	private static int requestId = 0;

	/// <summary>
	/// Parsed form of a reply; DecodeResponse fills all three fields.
	/// </summary>
	private class Response
	{
		public int code = 0;
		public string message = string.Empty;
		public string data = string.Empty;
	}

	/// <summary>
	/// One queued request. reqCount counts attempts and goes up on each DoRequest run. Only the
	/// three-argument constructor draws a reqId from the static counter; the parameterless one
	/// leaves reqId at 0.
	/// </summary>
	public class HTTP_REQNODE
	{
		public HTTP_REQNODE()
		{
			MsgType = 0;
			Action = 0;
			reqCount = 0;
		}

		public HTTP_REQNODE(string url, bool isWait, OnResponse onResponse)
		{
			MsgType = 0;
			Action = 0;
			reqCount = 0;

			this.strURL = url;
			this.bWait = isWait;
			this.onResponse = onResponse;

			reqId = requestId++;
		}

		public int reqId { get; set; }
		public int reqCount { get; set; }
		public bool bWait { get; set; }
		public string strURL { get; set; }
		public string strSign { get; set; }
		public int MsgType { get; set; }
		public int Action { get; set; }
		public OnResponse onResponse;
	}

	/// <summary>
	/// The head is the request in flight or awaiting a retry. It stays queued until a handler
	/// removes it.
	/// </summary>
	private Queue<HTTP_REQNODE> requestQueue = new Queue<HTTP_REQNODE>();

    /// <summary>
    /// Seconds a request may run before WaitPanel is shown.
    /// </summary>
    public float ShowLoadingPanelDelay = 2.0f;
    
    private string mstrSessionID = string.Empty;
    private string mstruid = string.Empty;

    public string strSessionID
    {
        set { this.mstrSessionID = value; }
        get { return this.mstrSessionID; }
    }
    public string strUID
    {
        get { return this.mstruid; }
        set 
        {
            this.mstruid = value;
            // mstruid is assigned before parsing, so a non-numeric uid throws a FormatException
            // but still leaves strUID changed.
            this.idUser = long.Parse(this.mstruid);
        }
    }

    public long idUser { get; private set; }

    public string m_strServer = string.Empty;
	/// <summary>
	/// True from the start of DoRequest until a handler clears it. Update starts no new request
	/// while it is set.
	/// </summary>
	private bool requesting = false;
    public static bool UseCompress = false;

    public delegate void OnResponse(int code, string data);

    public static HttpManager Instance()	                  
    {
        return HttpManager._instance;
    }

    /// <summary>
    /// Only the first instance registers itself; DontDestroyOnLoad keeps the queue alive across
    /// scene loads.
    /// </summary>
    void Awake()
    {
		// 容错保护
		if (HttpManager._instance != null) {
			return;
		}

		// 全局实例
		_instance = this;

		DontDestroyOnLoad(gameObject);
    }

    public bool IsWaitReturn()
    {
        return requesting;
    }

	public int GetTobeSendCount()
	{
		return requestQueue.Count;
	}

	/// <summary>
	/// Injects a table as if it had been received. It is processed at once only when isProcessDone
	/// is true, which means a ProcessListMsg run has finished and none is in progress. Otherwise it
	/// waits for Update or is picked up by the loop already running.
	/// </summary>
	public void SimilateMsg(Hashtable hashData)
	{
		mListRecvMsg.Add(hashData);

		if (isProcessDone)
		{
			ProcessListMsg();
		}
	}

	private bool isProcessDone = false;
	/// <summary>
	/// Drains mListRecvMsg. For each message it calls Lua's ClearWait and then walks the message's
	/// "othermsg" chain.
	/// </summary>
	public void ProcessListMsg()
	{
		isProcessDone = false;

        while (mListRecvMsg.Count > 0)
		{
			mHashTableRecv = mListRecvMsg[0];
			mListRecvMsg.RemoveAt(0);

            LuaSystem.Instance().CacheCall("ClearWait");

			try
			{
				// Follows nested replies. For example, {MsgType:3, othermsg:{MsgType:5}} handles
				// type 3 and then type 5 within one queued message.
				while (true)
				{
                    if (mHashTableRecv.ContainsKey("error"))
                    {
                        Debug.LogError("ErrorCode" + (string)mHashTableRecv["error"]);
                    }

					if (mHashTableRecv.ContainsKey("MsgType"))
					{
						// Points LuaNetHttp's cursor at this table before any handler reads it.
						LuaNetHttp.ResetLevel();
						int nMsgType = GetIntKeyValue("MsgType");

						msghttp.CMsgHttp Msg;
						// Only the types CreateMsg knows get a C# Process call, but Lua's
						// ProcessHttpMsg runs for every MsgType.
						if (CreateMsg(nMsgType, out Msg) == true)
						{
							Msg.Process();
						}

                        LuaSystem.Instance().CacheCall("ProcessHttpMsg", nMsgType);
                    }

					if (mHashTableRecv.ContainsKey("othermsg"))
					{
						mHashTableRecv = mHashTableRecv["othermsg"] as Hashtable;
						if (mHashTableRecv == null)
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
			}
			catch (System.Exception e)
			{
				// The rest of this chain is dropped, but the outer loop goes on with the next
				// queued message.
				mHashTableRecv = null;
				Debug.Log("HandleHttpMsg failed!" + e.Message);
			}
		}

		isProcessDone = true;
	}

	void Update()
	{
		// Only the head is started. DoRequest sets requesting before its first yield, so the next
		// frame cannot start a second copy.
		if (requestQueue.Count > 0 && !requesting) {
			StartCoroutine(DoRequest(requestQueue.Peek()));
		}

		//receive
		if (mListRecvMsg.Count > 0)
		{
			ProcessListMsg();
		}
	}

	private IEnumerator DoRequest(HTTP_REQNODE requestObj)
	{
		requesting = true;

		if (requestObj.bWait) {
			// 全局锁
			UIUtility.SetEnable(false);
		}
		requestObj.reqCount++;

		// 执行请求
		float requestTimer = 0.0f;
		Response response = null;

		// A WWW built with only a URL issues a GET, so every parameter travels in the query
		// string.
		WWW request = new WWW (requestObj.strURL);
		while(!request.isDone) {
			requestTimer += Time.deltaTime;
			if(requestTimer >= ShowLoadingPanelDelay && !UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
			{
				UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
			}	

			yield return null;
		}

		if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel")) {
			UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
		}

		// 请求出错
		bool requestRetry = false;
		int systemError = 0;
		// Sorts the outcome into codes. A transport error gives 4 and is retryable. An undecodable
		// body gives 111. A reply code from 1 to 999 becomes the error itself. Codes 0, negative
		// values and values of 1000 or more all count as success; for example, "1000-x-" succeeds
		// with empty data.
		if (!string.IsNullOrEmpty(request.error)) {
			// 网络连接故障，可以重试
			Debug.LogError ("WWW meet error: " + request.error);
			systemError = 4;
			requestRetry = true;
		} else {
			byte[] byteData = request.bytes;
			response = DecodeResponse (Encoding.UTF8.GetString(byteData));

			// 解析失败，不重试
			if (response == null) {
				systemError = 111;
			} else {
				// 逻辑错误，不重试
				if (response.code > 0 && response.code < 1000) {
					systemError = response.code;
				}
			}
		}

		request.Dispose ();

		// 系统级错误
		if (systemError != 0) {
			if (requestObj.bWait) {
				OnRequestErrorTrivial(requestObj, response, systemError, requestTimer);
			} else {
				if(requestRetry) {
					OnRequestError (requestObj, systemError, requestTimer);
				} else {
					OnRequestFatalError (requestObj, systemError, requestTimer);
				}
			}
		} else {
			OnRequestSuccess (requestObj, response, requestTimer);
		}

		// 等待请求
		if (requestObj.bWait) {
			// Runs after every handler, so the global UI lock set at the start is always released.
			UIUtility.SetEnable (true);
		}
	}

	/// <summary>
	/// Cuts off the query so logs omit parameters, sessionid and msgsign; for example,
	/// "a/b.php?x=1" becomes "a/b.php?".
	/// </summary>
	private static string GetSafeUrl(string url)
	{
		if (string.IsNullOrEmpty (url)) {
			return url;
		}
		int queryIndex = url.IndexOf ('?');
		return queryIndex >= 0 ? url.Substring (0, queryIndex + 1) : url;
	}

	// 非重要通讯只记录不处理
	private void OnRequestErrorTrivial(HTTP_REQNODE requestObj, Response response, int systemError, float requestTimer)
	{
		// Every error on a bWait request lands here. The callback, if any, gets the error code
		// with empty data, and the node is dropped so the queue moves on.
		string msg = string.Format ("{0}({1}:{2})", GameLocalization.GetErrorString(systemError), requestObj.reqId, systemError);
		string log = string.Format ("{0}: {1} use {2} seconds with error, continue process.\n{3}", requestObj.reqId, GetSafeUrl(requestObj.strURL), requestTimer, msg);
		Debug.LogError (log);

		// 有回调则使用回调
		try {
			if (requestObj.onResponse != null) {
				requestObj.onResponse (systemError, string.Empty);
			}
		} catch (Exception e) {
			Debug.LogError ("DoRequest OnResponse failed.\n" + e.ToString ());
		}
		requestQueue.Dequeue ();
		requesting = false;
	}

	private void OnRequestError(HTTP_REQNODE requestObj, int systemError, float requestTimer)
	{
		// The node stays at the head of the queue. When the Retry box is closed, requesting is
		// cleared, Update reruns the same node and reqCount goes up.
		string msg = string.Format ("{0}({1}:{2})", GameLocalization.GetErrorString(systemError), requestObj.reqId, systemError);
		string log = string.Format ("{0}: {1} use {2} seconds with error, show retry message.\n{3}", requestObj.reqId, GetSafeUrl(requestObj.strURL), requestTimer, msg);
		Debug.LogError (log);

		MessageBoxPanel.Show (
			msg,
			string.Empty,
			MessageBoxButtonTypes.Retry,
			delegate(MessageBoxResultTypes result) {
				requesting = false;
			}
		);
	}

	private void OnRequestFatalError(HTTP_REQNODE requestObj, int systemError, float requestTimer)
	{
		// After OK, every queued request is discarded and the login scene is loaded.
		string msg = string.Format ("{0}({1}:{2})", GameLocalization.GetErrorString(systemError), requestObj.reqId, systemError);
		string log = string.Format ("{0}: {1} use {2} seconds with error, show fatal message.\n{3}", requestObj.reqId, GetSafeUrl(requestObj.strURL), requestTimer, msg);
		Debug.LogError (log);

		MessageBoxPanel.Show (
			GameLocalization.GetValue ("error_fatal"),
			string.Empty,
			MessageBoxButtonTypes.OK,
			delegate(MessageBoxResultTypes result) {
				requestQueue.Clear ();
				requesting = false;

				// 强制退出
				Scene.LoadScene (Scene.LOGIN_ID);
			}
		);
	}

	private void OnRequestSuccess(HTTP_REQNODE requestObj, Response response, float requestTimer) 
	{
		// With a callback, the raw code and data string go to it and nothing reaches mListRecvMsg.
		// Without one, data must decode to a JSON object, which the next Update processes. An
		// exception from either path is logged and the node is still dequeued.
		string log = string.Format ("{0}use {1} seconds.", GetSafeUrl(requestObj.strURL), requestTimer);
		Debug.Log (log);

		// 有回调则使用回调
		try {
			if (requestObj.onResponse != null && response != null) {
				requestObj.onResponse (response.code, response.data);
			}
			else if (response != null) {
				Hashtable hashData = (Hashtable)NGUIJson.jsonDecode (response.data);
				if (hashData != null) {
					mListRecvMsg.Add (hashData);
				}
			}
		} catch (Exception e) {
			Debug.LogError ("DoRequest OnResponse failed.\n" + e.ToString ());
		}
		requestQueue.Dequeue ();
		requesting = false;
	}

	private static Response DecodeResponse(string receive)
	{
		// Expects "code-message-data". The code is the integer before the first dash, the message
		// lies between the first and second dash, and data is everything after the second dash, so
		// it may contain more dashes. For example, "0-ok-a-b" gives code 0, message "ok" and data
		// "a-b". A leading minus fails the parse, and any malformed text returns null.
		string raw = receive;
		if (UseCompress) {
			raw = Decompress (raw);
		}

		if (string.IsNullOrEmpty (raw) == false) {
			int firstIndex = raw.IndexOf ("-");
			if (firstIndex >= 0) {
				int code = 0;
				if (int.TryParse (raw.Substring (0, firstIndex), out code)) {
					int secondIndex = raw.IndexOf ("-", firstIndex + 1);
					if (secondIndex >= 0) {
						string message = raw.Substring(firstIndex + 1, secondIndex - firstIndex - 1);

						if (secondIndex >= 0) {
							string data = raw.Substring (secondIndex + 1, raw.Length - secondIndex - 1);

							Response response = new Response();
							response.code = code;
							response.message = message;
							response.data = data;
							return response;
						}
					}
				}
			}
		}

		Debug.LogError ("Invalid format for response.\n" + raw);
		return null;
	}

	private static string Decompress(string str)  
	{
		// Base64-decodes, gunzips in 4096-byte reads and reads the result as UTF-8. On any
		// exception it logs and returns null, so DecodeResponse then reports an invalid format.
		if (string.IsNullOrEmpty (str)) {
			return string.Empty;
		}
		if (str.Length == 0) {
			return string.Empty;
		}
		
		string unzipStr = null;
		try	{
			// decode from base64
			byte[] bufferZip = System.Convert.FromBase64String(str.ToString());
			// decompress
			GZipInputStream inputStream = new GZipInputStream(new MemoryStream(bufferZip));
			MemoryStream outputStream = new MemoryStream();
			int nCount = 0;
			byte[] buffer = new byte[4096];
			while ((nCount = inputStream.Read(buffer, 0, buffer.Length)) != 0) {
				outputStream.Write(buffer, 0, nCount);
			}
			byte[] arrDecompress = outputStream.ToArray();
			unzipStr = Encoding.UTF8.GetString(arrDecompress);
		}
		catch (Exception e)		{ 
			Debug.LogException (e);
			Debug.LogError ("Decompresse failed.\n" + str);
		}

		return unzipStr;
	}

    private bool CreateMsg(int nMsgType, out msghttp.CMsgHttp Msg)
    {
        // Builds handlers only for login and repetition messages. The handler's Create can still
        // reject the type and return false.
        switch (nMsgType)
        {
            case msghttp.CMsgHttp._MSG_LOGINSERVER:
                Msg = new msghttp.CMsgLoginHttp();
                break;
            case msghttp.CMsgHttp._MSG_REPETION:
                Msg = new msghttp.CMsgRepetitionHttp();
                break;
            default:
                Msg = null;
                return false;
        }

        return Msg.Create(nMsgType);
    }

    //lua
    public int GetIntKeyValue(string strKey)
    {
        // Reads from the current message. Strings are parsed and doubles are truncated toward
        // zero, so 3.9 gives 3. Any other type reaches int.Parse with null, which throws;
        // ProcessListMsg catches that.
        if (mHashTableRecv == null)
        {
            Debug.LogError("Hashtable is null:");
            return 0;
        }

        if (!mHashTableRecv.ContainsKey(strKey))
        {
            Debug.LogError("Hashtable has not key:" + strKey);
            return 0;
        }

        if (mHashTableRecv[strKey] is string)
        {
            return int.Parse(mHashTableRecv[strKey] as string);
        }
        else if (mHashTableRecv[strKey] is double)
        {
            return (int)(double)mHashTableRecv[strKey];
        }

        return int.Parse(mHashTableRecv[strKey] as string);
    }

    public string GetStringKeyValue(string strKey)
    {
        // Returns null for a missing key; double values are turned into text with ToString in the
        // current culture.
        if (mHashTableRecv == null)
        {
            Debug.LogError("Hashtable is null");
            return null;
        }

        if (!mHashTableRecv.ContainsKey(strKey))
        {       
            Debug.LogError("Hashtable has not key:" + strKey);
            return null;
        }

        if (mHashTableRecv[strKey] is string)
        {
            return mHashTableRecv[strKey] as string;
        }
        else if (mHashTableRecv[strKey] is double)
        {
            return mHashTableRecv[strKey].ToString();
        }

        return mHashTableRecv[strKey] as string;
    }

    //send
    public void ResetSendHashTable()
    {
        // Clears both collections together so the signature list never holds entries from an
        // earlier message.
        this.mHashTableSend.Clear();
        this.mListSendValue.Clear();
    }

	//clear send data
	public void ClearSendHashTable()
    {
        this.mHashTableSend.Clear();
		this.mListSendValue.Clear();
    }

	public void ReSendMsg(bool bWait)
	{
		// Throws away unsent parameters. Clearing requesting lets Update run the head of the queue
		// again, and Lua's StartWait runs when bWait is set.
		this.mHashTableSend.Clear();
		this.mListSendValue.Clear();

		this.requesting = false;

        if (bWait)
        {
		    LuaSystem.Instance().RunScript("StartWait()");
        }
	}

    public void AddSendData(string strKey, string strValue)
    {
        // Replacing a key also removes its old signature entry. For example, Money=5 followed by
        // Money=7 leaves only "money7" in the list.
        if (this.mHashTableSend.ContainsKey(strKey))
        {
            this.mListSendValue.Remove(strKey.ToLower() + this.mHashTableSend[strKey]);
            this.mHashTableSend[strKey] = strValue;
        }
        else
        {
            this.mHashTableSend.Add(strKey, strValue);
        }

        string str = strKey.ToLower() + strValue;
        this.mListSendValue.Add(str);
    }

    public void SendMsg(bool bWait, OnResponse onResponse = null)
    {
        // Does nothing when no parameter has been added.
        if (this.mHashTableSend.Count <= 0)
        {
            return;
        }

        int nCount = 0;

        // The path is the game server URL followed by "/v1/ProcessHttpRequest.php?", with
        // parameters appended after it.
        string strSend = string.Format("{0}/v{1}/{2}", 
            GameConfig.Instance.GameServerUrl,
            "1",
            "ProcessHttpRequest.php?");
        
        // Hashtable order is not defined, so parameter order in the URL may vary; the signature
        // does not depend on it because it uses the sorted list.
        foreach (DictionaryEntry de in this.mHashTableSend)
        {
            string del = string.Empty;
            if (nCount > 0)
            {
                del =  "&" + de.Key.ToString() + "=" + GameProcedure.UrlEncode(de.Value.ToString());
            }
            else
            {
                del = de.Key.ToString() + "=" + GameProcedure.UrlEncode(de.Value.ToString());
            }
            strSend += del;  
            nCount++;
        }

        string result = string.Empty;
        // Session fields and msgsign are added only once a session ID is set.
        if (!string.IsNullOrEmpty(mstrSessionID))
        {
            if (nCount > 0)
            {
                strSend += "&sessionid=" + mstrSessionID + "&uid=" + mstruid;
            }
            else
            {
                strSend += "sessionid=" + mstrSessionID + "&uid=" + mstruid;
            }
            this.mListSendValue.Add("sessionid" + mstrSessionID);
            this.mListSendValue.Add("uid" + mstruid);
            // For example, with MsgType=3 and Action=2, the sorted entries "action2", "msgtype3",
            // "sessionid…" and "uid…" are joined and MD5-hashed.
            this.mListSendValue.Sort();

            for (int i = 0; i < this.mListSendValue.Count; i++)
            {
                result += this.mListSendValue[i];
            }

            string msgsign = GameProcedure.GetMd5String(result);
            strSend += "&msgsign=" + msgsign; 
        }

		// This node uses the parameterless constructor, so its reqId stays 0.
		HTTP_REQNODE requestObj = new HTTP_REQNODE ();
		requestObj.bWait = bWait;
		requestObj.strURL = strSend;
		requestObj.onResponse = onResponse;
		// 报保留
		if (mHashTableSend.ContainsKey ("MsgType")) {
			// MsgType and Action must be stored as numeric strings, or int.Parse throws before the
			// node is queued.
			requestObj.MsgType = int.Parse (mHashTableSend ["MsgType"] as string);
		}
		if (mHashTableSend.ContainsKey ("Action")) {
			requestObj.Action = int.Parse (mHashTableSend ["Action"] as string);
		}

		requestQueue.Enqueue (requestObj);
        ResetSendHashTable();
    }
}
