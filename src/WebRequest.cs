/*
 * Runs HTTP requests one at a time through Unity's WWW, taking them from two queues: form posts
 * with C# callbacks, and GET requests whose decompressed reply goes to the Lua function
 * ProcessHttpMsg. Update starts a coroutine for a queue head whenever requesting is false, giving
 * posts priority, and the item stays queued until a handler dequeues it. Success, and errors on
 * trivial requests, dequeue the item and clear requesting. Retryable errors show a Retry box and
 * only clear requesting, so the same item is sent again. Fatal errors close NetManager and, after
 * confirmation, empty both queues and load the login scene.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class WebRequest : MonoBehaviour
{
	/// <summary>
	/// Receives the reply code and data part, or the error code and an empty string for a failed
	/// trivial post.
	/// </summary>
	public delegate void OnResponse(int code, string data);
	
	/// <summary>
	/// Parsed form of a reply body shaped "code-message-data"; see DecodeResponse.
	/// </summary>
	class Response 
	{
		public int code = 0;
		public string message = string.Empty;
		public string data = string.Empty;
	}

	/// <summary>
	/// A queued post: each instance takes the next global request id, and its payload travels as
	/// the single form field "d". reqCount counts attempts and grows by one on each retry.
	/// </summary>
	public class RequestObj
	{
		public string url;
		public int reqId;
		public int reqCount;
		public OnResponse onResponse;
		public WWWForm postData;
		public bool isTrivial;

		public RequestObj(string url, string data, OnResponse onResponse, bool isTrivial)
		{
			this.url = url;
			this.onResponse = onResponse;
			this.reqId = ++WebRequest.requestId;
			postData = new WWWForm();
			postData.AddField("d", data);
			this.reqCount = 0;
			this.isTrivial = isTrivial;
		}
	}

	/// <summary>
	/// The id is appended with '&amp;', so url is expected to carry a query string already; for
	/// example "p?a=1" becomes "p?a=1&amp;reqId=5".
	/// </summary>
	public class RequestLuaObj
	{
		public string url;
		public int reqId;
		public int reqCount;
		public bool isTrivial;
		public RequestLuaObj(string url, bool isTrivial)
		{
			this.url = url;
			this.reqId = ++WebRequest.requestId;
			this.url += "&reqId=" + reqId;
			this.reqCount = 0;			
			this.isTrivial = isTrivial;
		}
	}

	/// <summary>
	/// Counter shared by both request kinds; it is incremented before use, so ids start at 1 after
	/// Awake resets it.
	/// </summary>
	private static int requestId = 0;
	private static WebRequest Instance;
	private Queue<RequestObj> requestQueue = new Queue<RequestObj>();
	private Queue<RequestLuaObj> requestLuaQueue = new Queue<RequestLuaObj>();
	/// <summary>
	/// True while a request is in flight or an error dialog is waiting; Update starts nothing while
	/// it is set.
	/// </summary>
	private bool requesting = false;
	/// <summary>
	/// Seconds before the wait panel appears; Lua requests also time out after this many seconds
	/// plus 5.
	/// </summary>
	public float ShowLoadingPanelDelay = 2.0f;
	/// <summary>
	/// Lua handler, looked up and cached on first use by DoRequestLua.
	/// </summary>
	private LuaInterface.LuaFunction luaProcess;

    /// <summary>
    /// When true, Lua replies are gunzipped before decoding; otherwise they are read as UTF-8.
    /// </summary>
    public static bool UseCompress = true;

	#region public
	/// <summary>
	/// The first instance becomes the singleton and survives scene loads; later instances return
	/// early and are never used by the static methods.
	/// </summary>
	void Awake()
	{
		if (Instance != null) 
			return;
		requestId = 0;
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	void Update()
	{
		// Peek rather than Dequeue: the handler that finishes the request decides whether the item
		// is removed or retried.
		if (requesting)
			return;
		if (requestQueue.Count>0)
			StartCoroutine(DoRequest(requestQueue.Peek()));
		else if(requestLuaQueue.Count>0)
			StartCoroutine(DoRequestLua(requestLuaQueue.Peek()));
	}

	private void Request(RequestObj requestObj)
	{
		requestQueue.Enqueue(requestObj);
	}

	private IEnumerator DoRequest(RequestObj requestObj)
	{
		// Non-trivial requests block UI input until the coroutine ends.
		requesting = true;
		if (!requestObj.isTrivial)
		{
			UIUtility.SetEnable(false);
		}
		++requestObj.reqCount;
		float requestTimer = 0.0f;
		Response response = null;

		WWW request = new WWW(requestObj.url, requestObj.postData);

		// Polls once per frame and shows the wait panel after ShowLoadingPanelDelay seconds (2 s
		// by default); this path has no timeout.
		while (!request.isDone)
		{
			requestTimer += Time.deltaTime;
			if (requestTimer >= ShowLoadingPanelDelay && !UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
			{
				UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
			}
			yield return null;
		}

		if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
		{
			UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
		}

		// Only transport errors are retryable. An unparseable body or a reply code from 1 to 999
		// becomes a system error, fatal for non-trivial posts. Code 0, negatives and codes of 1000
		// or more count as success; for example "1001-x-y" calls onResponse(1001, "y").
		bool requestRetry = false;
		int systemError = 0;
		
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogError("WWW meet error: "+request.error);
			systemError = (int)SYSTEM_ERROR.NETWORK_UNREACHABLE;
			requestRetry = true;
		}
		else
		{
			response = DecodeResponse(request.text);

			if (response == null)
			{
				systemError = (int)SYSTEM_ERROR.REQUEST_INVALID_RESPONSE_FORMAT;
			}
			else if (response.code > 0 && response.code < 1000)
			{
				systemError = response.code;
			}
		}

		request.Dispose();

		if (systemError != 0)
		{
			if (requestObj.isTrivial)
			{
				OnRequestErrorTrivial(requestObj, response, systemError,requestTimer);
			}
			else
			{
				if (requestRetry)
					OnRequestError(requestObj, systemError, requestTimer);
				else
					OnRequestFatalError(requestObj, systemError, requestTimer);
			}
		}
		else
		{
			OnRequestSuccess(requestObj, response,requestTimer);
		}
		// Input is re-enabled even when an error dialog is now waiting for the user.
		if (!requestObj.isTrivial)
		{
			UIUtility.SetEnable(true);
		}
	}

	/// <summary>
	/// A trivial Lua failure is only logged; the item is dropped and the next request may start.
	/// </summary>
	private void OnRequestLuaErrorTrivial(RequestLuaObj requestObj, int systemError, float requestTimer)
	{					
		string sysError = string.Format("{0}({1})", GameLocalization.GetErrorString(systemError), systemError);
		string message = string.Format("{0} use {1} seconds with error, continue process.\n{2}", requestObj.url, requestTimer, sysError);
		Debug.LogError(message);

		requestLuaQueue.Dequeue();
		requesting = false;
	}

	/// <summary>
	/// On mobile, repeats the no-network message every second until the network is reachable, then
	/// clears requesting so Update resends the queued head. Elsewhere it clears requesting at once.
	/// </summary>
	private IEnumerator CheckNetworkCoroute()
	{
		while (true)
		{
			if (PlatformUtils.IsMobilePlatform && PlatformUtils.GetNetworkStatus() == PlatformUtils.NetworkStatus.NotReachable)
			{
				MessageBoxPanel.ShowMessage(GameLaunch.GetErrorText("NotReachable"), false);
			}
			else
			{
				break;
			}
			yield return new WaitForSeconds(1.0f);			
		}
		requesting = false;
	}

	/// <summary>
	/// Leaves the item queued. Pressing Retry resends it, though on an unreachable mobile network
	/// it first waits for connectivity through CheckNetworkCoroute.
	/// </summary>
	private void OnRequestLuaError(RequestLuaObj requestObj, int systemError, float requestTimer)
	{
		UIUtility.HidePanel("ReconnectionPanel");
		string sysError = string.Format("{0}(:{1})", GameLocalization.GetErrorString(systemError), systemError);
		string message = string.Format("OnRequestLuaError--{0} use {1} seconds with error, show retry message.\n{2}", requestObj.url, requestTimer, sysError);
		Debug.LogError(message);

		MessageBoxPanel.Show(sysError, string.Empty, MessageBoxButtonTypes.Retry, (result)=>
			{
			if (PlatformUtils.IsMobilePlatform && PlatformUtils.GetNetworkStatus() == PlatformUtils.NetworkStatus.NotReachable)
				{
					StartCoroutine(CheckNetworkCoroute());
				}
				else
				{
					requesting = false;
				}				
			});
	}

	/// <summary>
	/// Closes NetManager. Once OK is pressed, both queues are emptied and the login scene loads;
	/// requesting stays set until then, so nothing else is sent.
	/// </summary>
	private void OnRequestFatalLuaError(RequestLuaObj requestObj, int systemError, float requestTimer)
	{
		UIUtility.HidePanel("ReconnectionPanel");
		string sysError = string.Format("{0}(:{1})", GameLocalization.GetErrorString(systemError), systemError);
		string message = string.Format("{0} use {1} seconds with error, show fatal message.\n{2}", requestObj.url, requestTimer, sysError);
		Debug.LogError(message);

		NetManager.Instance().Close();

		MessageBoxPanel.Show(GameLocalization.GetValue("error_fatal"), 
					string.Empty, 
					MessageBoxButtonTypes.OK, 
					(result)=>{
						ClearInternal();
						Scene.LoadScene(Scene.LOGIN_ID);
	 			});
	}



	/// <summary>
	/// Same routing as DoRequest: trivial requests are dropped, retryable errors offer Retry, and
	/// the rest are fatal.
	/// </summary>
	private void OnRequestErrorLua(RequestLuaObj requestObj, bool requestRetry, int systemError, float requestTimer)
	{
		if (requestObj.isTrivial)
		{
			OnRequestLuaErrorTrivial(requestObj, systemError, requestTimer);
		}
		else
		{
			if (requestRetry)
				OnRequestLuaError(requestObj, systemError, requestTimer);
			else
				OnRequestFatalLuaError(requestObj, systemError, requestTimer);
		}
	}

	/// <summary>
	/// Sends requestObj.url as a GET. Unlike DoRequest, it gives up after ShowLoadingPanelDelay + 5
	/// seconds (7 s by default) and treats that as a retryable network error.
	/// </summary>
	private IEnumerator DoRequestLua(RequestLuaObj requestObj)
	{
		requesting = true;
		if (!requestObj.isTrivial)
		{
			UIUtility.SetEnable(false);
		}
		++requestObj.reqCount;		
		int systemError = 0;
		bool requestRetry = false;
		float requestTimer = 0.0f;

		WWW request = new WWW(requestObj.url);

        Debug.Log(requestObj.url);

		while (!request.isDone)
		{
			requestTimer += Time.deltaTime;
			if (requestTimer >= ShowLoadingPanelDelay && !UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
			{
				UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
			}

			if (requestTimer >= (ShowLoadingPanelDelay + 5.0f))
			{
				systemError = (int)SYSTEM_ERROR.NETWORK_UNREACHABLE;
				requestRetry = true;
				break;
			}
			
			yield return null;
		}

		if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
		{
			UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
		}

        // isDone is false here only after the timeout break.
        if (request.isDone)
		{
			if (!string.IsNullOrEmpty(request.error))
			{
				Debug.LogError("WWW meet error: "+request.error);
				systemError = (int)SYSTEM_ERROR.NETWORK_UNREACHABLE;
				requestRetry = true;
			}
			else
			{
				try
				{
                    string response = DecodeResponseLua(request.bytes);
					if(luaProcess == null)
					{
                        luaProcess = Singleton<LuaScriptMgr>.Instance.GetLuaFunction("ProcessHttpMsg");
					}

                    // Lua numbers arrive as double, so the first return value is unboxed as double
                    // before being cut to int. A nonzero value goes to the error handlers with
                    // requestRetry false.
                    systemError = (int)(double)luaProcess.Call(response)[0];
				}
				catch (System.Exception e)
				{                    
                    // An exception leaves systemError at 0, so the item is dequeued as handled.
                    Debug.LogError("DoRequestLua failed.\n" + e.ToString());
				}
			}
		}
     

		request.Dispose();

		if (systemError != 0)
		{
			OnRequestErrorLua(requestObj, requestRetry, systemError, requestTimer);
		}
		else
		{
			requestLuaQueue.Dequeue();
			requesting = false;
		}
		if (!requestObj.isTrivial)
		{
			UIUtility.SetEnable(true);
		}
	}

	/// <summary>
	/// The callback receives the error code and empty data; its exceptions are caught so the queue
	/// still advances.
	/// </summary>
	private void OnRequestErrorTrivial(RequestObj requestObj, Response response, int systemError, float requestTimer)
	{					
		string sysError = string.Format("{0}({1}:{2})", GameLocalization.GetErrorString(systemError),requestObj.reqId, systemError);
		string message = string.Format("{0}: {1} use {2} seconds with error, continue process.\n{3}",
			requestObj.reqId, requestObj.url, requestTimer, sysError);
		Debug.LogError(message);

        try
        {
            if (requestObj.onResponse != null)
            {
                requestObj.onResponse((int)systemError, string.Empty);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("DoRequest OnResponse failed.\n" + e.ToString());
        }

		requestQueue.Dequeue();
		requesting = false;
	}

	/// <summary>
	/// The item stays at the queue head and its callback is not called yet. Retry only clears
	/// requesting, so Update sends it again.
	/// </summary>
	private void OnRequestError(RequestObj requestObj, int systemError, float requestTimer)
	{
		UIUtility.HidePanel("ReconnectionPanel");
		string sysError = string.Format("{0}({1}:{2})", GameLocalization.GetErrorString(systemError), requestObj.reqId, systemError);
		string message = string.Format("OnRequestError--{0}: {1} use {2} seconds with error, show retry message.\n{3}",
			requestObj.reqId,requestObj.url, requestTimer, sysError);
		Debug.LogError(message);
		
		MessageBoxPanel.Show(sysError, string.Empty, MessageBoxButtonTypes.Retry, (result) =>
			{
				requesting = false;
			});
	}

	/// <summary>
	/// Same fatal flow as OnRequestFatalLuaError, for posts.
	/// </summary>
	private void OnRequestFatalError(RequestObj requestObj, int systemError, float requestTimer)
	{
		UIUtility.HidePanel("ReconnectionPanel");
		string sysError = string.Format("{0}({1}:{2})", GameLocalization.GetErrorString(systemError), requestObj.reqId, systemError);
		string message = string.Format("{0}: {1} use {2} seconds with error, show fatal message.\n{3}", 
			requestObj.reqId, requestObj.url, requestTimer, sysError);
		Debug.LogError(message);

		NetManager.Instance().Close();
		
		MessageBoxPanel.Show(GameLocalization.GetValue("error_fatal"), 
					string.Empty, 
					MessageBoxButtonTypes.OK, 
					(result)=>{
						ClearInternal();
						Scene.LoadScene(Scene.LOGIN_ID);
	 			});
	}

	/// <summary>
	/// Dequeue follows the callback and still runs when the callback throws.
	/// </summary>
	private void OnRequestSuccess(RequestObj requestObj, Response response, float requestTimer)
	{
		string message = string.Format("{0}: {1} use {2} seconds.",
			requestObj.reqId, requestObj.url, requestTimer);
		Debug.Log(message);

        try
        {
            if (requestObj.onResponse != null && response != null)
            {
                requestObj.onResponse(response.code, response.data);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("DoRequest OnResponse failed.\n" + e.ToString());
        }

		requestQueue.Dequeue();
		requesting = false;
	}
	
	/// <summary>
	/// Empties both queues and clears requesting so Update can start new work.
	/// </summary>
	private void ClearInternal()
	{
		requestQueue.Clear();
		requestLuaQueue.Clear();
		requesting = false;
	}

	/// <summary>
	/// Example: req "user/info" gives "&lt;GameServerUrl&gt;/v1/user/info".
	/// </summary>
	private static string GetUrl(string req)
	{
        return string.Format("{0}/v{1}/{2}", GameConfig.Instance.GameServerUrl, "1", req);
	}

	/// <summary>
	/// args are key/value pairs, so an odd count is logged and the request dropped without calling
	/// onResponse.
	/// </summary>
	public static void Post(string req, OnResponse onResponse, params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError(string.Format("Webrequest postData error! \nurl is {0} , postData's length is {1}", req, args.Length));
			return;
		}
		Instance.Request(new RequestObj(GetUrl(req), EncodeRequest(args), onResponse, false));
	}

	public static void PostTrivial(string req, OnResponse onResponse, params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError(string.Format("Webrequest postData error! \nurl is {0} , postData's length is {1}", req, args.Length));
			return;
		}
		Instance.Request(new RequestObj(GetUrl(req), EncodeRequest(args), onResponse, true));
	}

	/// <summary>
	/// Coroutine that queues a post and yields each frame until its callback has run, so a caller
	/// can wait on the reply.
	/// </summary>
	public static IEnumerator PostAsync(string req, OnResponse onResponse, params object[] args)
	{
		bool bResponse  = false;
		Post(req, (code, result) =>{			
			if (onResponse != null)
			{
				onResponse(code, result);
			}
			bResponse = true;						
		}, args);

		while(!bResponse)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Builds a trivial post with no callback and does not queue it; returns null for an odd
	/// argument count.
	/// </summary>
	public static RequestObj MakePostObject(string req, params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError(string.Format("Webrequest postData error! \nurl is {0} , postData's length is {1}", req, args.Length));
			return null;
		}
		return new RequestObj(GetUrl(req), EncodeRequest(args), null, true);
	}

	private static string EncodeRequest(params object[] args)
	{
		return string.Empty;
	}

	/// <summary>
	/// Splits on the first two '-' characters: "0-ok-a-b" gives code 0, message "ok" and data
	/// "a-b". Returns null when the text is empty, has no '-', has a non-integer before the first
	/// '-', or has no second '-'.
	/// </summary>
	private static Response DecodeResponse(string receive)
	{
		string content = receive;

		//code
		int i = string.IsNullOrEmpty(content) ? -1 : content.IndexOf("-");
		int code = 0;

		//message
		int j = -1;
		if (i >= 0 && int.TryParse(content.Substring(0, i), out code))
			j = content.IndexOf("-", i+1);

		if (j < 0)
		{
			Debug.LogError("Invalid format for response.\n" + content);
			return null;
		}
		string message = content.Substring(i+1, j-i-1);

		//data
		string data = content.Substring(j+1, content.Length-j-1);

		Response resp = new Response();
		resp.code = code;
		resp.message = message;
		resp.data = data;

		return resp;
	}

	/// <summary>
	/// Empty or null content is logged but still returned; Decompress yields null on a bad gzip
	/// stream.
	/// </summary>
	public static string DecodeResponseLua(byte[] receive)
	{
        string content = null;

        if (UseCompress)
        {
            content = Decompress(receive);
        }
        else
        {
            content = System.Text.Encoding.UTF8.GetString(receive);
        }

        if (string.IsNullOrEmpty(content))
        {
            Debug.LogError("Invalid format for response lua.\n" + content);
        }

        return content;
	}

	/// <summary>
	/// Gzips the UTF-8 bytes and Base64-encodes them; empty input or any failure gives an empty
	/// string.
	/// </summary>
	private static string Compress(string str)
	{
		if (string.IsNullOrEmpty(str) || str.Length == 0)
			return string.Empty;

		string compressString = string.Empty;
		try
		{
			MemoryStream ms = new MemoryStream();

			ICSharpCode.SharpZipLib.GZip.GZipOutputStream zip
				= new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);

			byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
			zip.Write(buffer, 0, buffer.Length);
			zip.Close();
			byte[] zipped = ms.ToArray();
			compressString = System.Convert.ToBase64String(zipped);
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogException(ex);
			Debug.LogError("Compresse failed.\n" + str);
		}

		return compressString;
	}

	/// <summary>
	/// Empty input gives an empty string. Otherwise the gzip stream is read in 4096-byte chunks and
	/// decoded as UTF-8; any failure returns null.
	/// </summary>
	private static string Decompress(byte[] receive)
	{
		if (receive.Length == 0)
			return string.Empty;

		string decompressedString = null;
		try
		{
            byte[] zipped = receive;
			ICSharpCode.SharpZipLib.GZip.GZipInputStream zip
				= new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new MemoryStream(zipped));

			MemoryStream ms = new MemoryStream();
			int byteRead = 0;
			byte[] buffer = new byte[4096];
			while ((byteRead = zip.Read(buffer, 0, buffer.Length)) != 0)
			{
				ms.Write(buffer, 0, byteRead);
			}
			byte[] unzipped = ms.ToArray();
			decompressedString = System.Text.Encoding.UTF8.GetString(unzipped);
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogException(ex);
            Debug.LogError("Decompress failed." + System.Text.Encoding.UTF8.GetString(receive));
		}

		return decompressedString;
	}

	/// <summary>
	/// Hands text straight to ProcessHttpMsg outside the queue. It looks the function up on each
	/// call until DoRequestLua has cached it, and it logs exceptions.
	/// </summary>
	public static void ToLuaProcess(string content)
	{
		if (string.IsNullOrEmpty(content))
			return;
		try
		{
			LuaInterface.LuaFunction processor = Instance.luaProcess;
			if(processor == null)
			{
				processor = Singleton<LuaScriptMgr>.Instance.GetLuaFunction("ProcessHttpMsg");
			}
			processor.Call(content);
		}
		catch (System.Exception e)
		{
			Debug.LogError("ToLuaProcess failed.\n" + e.ToString());
		}
	}

	/// <summary>
	/// Queues a Lua GET, which starts once no post is waiting and nothing else is in flight.
	/// </summary>
	public static void Request(string url, bool isTrivial)
	{
		Instance.requestLuaQueue.Enqueue(new RequestLuaObj(url, isTrivial));
	}

	/// <summary>
	/// Stops any running request coroutine and drops all queued work; does nothing before Awake has
	/// run.
	/// </summary>
	public static void Clear()
	{
		if(Instance == null)
			return;
		Instance.StopAllCoroutines();
		Instance.ClearInternal();
	}
	#endregion
}
