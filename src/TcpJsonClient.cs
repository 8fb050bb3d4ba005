/*
 * Keeps a TCP connection to a host:port read from GameConfig's current server url, with messages
 * split by the four bytes "\www". ConnectServer starts a background thread that checks the socket
 * every ten seconds and calls connectSrv whenever the socket is missing or closed. The connect and
 * receive callbacks run off the main thread. Each received chunk ending in the delimiter is
 * gunzipped to UTF-8 text and added to recivedMsg under lock(this). Update then passes those
 * messages to a Lua function on the main thread, and shows a fatal-error dialog when a callback
 * has set serverError.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.GZip;
using LitJson;


/// <summary>
/// Fixed 10-byte header: length at bytes 0-1, type at 2-3, command at 4-5 and uid at 6-9, each in
/// BitConverter's host byte order.
/// </summary>
public class pkg_head
{
    public int uid;

    public short length;
    public short type;
    public short command;

    /// <summary>
    /// pOutput must hold at least 10 bytes; unpacket reads back the same offsets, so the two
    /// round-trip.
    /// </summary>
    public void packet(byte[] pOutput)
    {
        byte[] bl = System.BitConverter.GetBytes(this.length);
        byte[] bt = System.BitConverter.GetBytes(this.type);
        byte[] bc = System.BitConverter.GetBytes(this.command);

        byte[] bu = System.BitConverter.GetBytes(this.uid);

        pOutput[0] = bl[0];
        pOutput[1] = bl[1];

        pOutput[2] = bt[0];
        pOutput[3] = bt[1];

        pOutput[4] = bc[0];
        pOutput[5] = bc[1];

        pOutput[6] = bu[0];
        pOutput[7] = bu[1];
        pOutput[8] = bu[2];
        pOutput[9] = bu[3];
    }

    /// <summary>
    /// BitConverter throws if pInput has fewer than 10 bytes, because the uid is read from offsets
    /// 6-9.
    /// </summary>
    public void unpacket(byte[] pInput)
    {
        this.length = System.BitConverter.ToInt16(pInput, 0);
        this.type = System.BitConverter.ToInt16(pInput, 2);
        this.command = System.BitConverter.ToInt16(pInput, 4);
        this.uid = System.BitConverter.ToInt32(pInput, 6);
    }
}

public class pkg_msg
{
    public byte [] pkg_msg_context;
    public int pkg_msg_length;
}


public class TcpJsonClient : MonoBehaviour
{
    public static TcpJsonClient Instance;

    /// <summary>
    /// Static, so the dialog callback is built once and reused by every later ShowError call.
    /// </summary>
    static MessageBoxPanel.MessageBoxHandle             bjc = null;

    private Socket m_sock = null;
    /// <summary>
    /// Each BeginReceive fills at most these 20 KB; the bytes are then appended to m_tempBuff.
    /// </summary>
    private byte[] m_byBuff = new byte[20 * 1024];
    /// <summary>
    /// Holds received bytes whose delimiter has not arrived yet; tempBuffSize counts the valid
    /// bytes at the front.
    /// </summary>
    private byte[] m_tempBuff = new byte[80 * 1024];
    private int tempBuffSize = 0;
    private Thread thread = null;

    /// <summary>
    /// ThreadChild stops its loop when this is true; ConnectServer resets it to false before
    /// starting a thread.
    /// </summary>
    private bool m_needExit = false;

	/// <summary>
	/// Defaults, replaced by ConnectServer when the configured url parses as host:port.
	/// </summary>
	private string  serverIp      = "192.168.3.58";
	private int     serverPort    = 8001;
    
    private bool m_b_connected = false;
    private bool m_b_connecting = false;
    private CCircularBuffer m_objCircularBuffer = new CCircularBuffer(102400);
    IPEndPoint m_ipep;

    LuaInterface.LuaFunction luaProcess;
    string recordStr = string.Empty;

    public bool isConnect { get { return m_b_connected; } }

    private bool serverError = false;

    /// <summary>
    /// Time.time of the last ConnectServer call, used by CheckReconnect to skip reconnects within 3
    /// seconds.
    /// </summary>
    float lastConnectServer = 0f;

    void Start()
    {
        ConnectServer();
    }

    public void CheckReconnect()
    {
        if (GameConfig.Instance != null &&
            GameConfig.Instance.currentServer != null &&
            !string.IsNullOrEmpty(GameConfig.Instance.currentServer.url))
        {
            // Only a url with exactly one ':' is handled; a non-numeric port leaves port at 0,
            // which fails the match below and forces a reconnect.
            string [] urlArray = GameConfig.Instance.currentServer.url.Split(':');
            if (urlArray.Length == 2)
            {
                string ip = urlArray[0];
                int port = -1;
                if (Int32.TryParse(urlArray[1], out port))
                { }

                if (ip == serverIp && port == serverPort && (Time.time - lastConnectServer) < 3)
                {
                    //ip 与服务器相同时间小于三秒  不请求重连
                    return;
                }

                // DisConnectServer nulls thread, so the old polling thread exits at its next
                // check; ConnectServer then starts a new one.
                DisConnectServer();
                ConnectServer();
            }
        }
    }

    public void ConnectServer()
    {
        if (GameConfig.Instance != null &&
            GameConfig.Instance.currentServer != null &&
            !string.IsNullOrEmpty(GameConfig.Instance.currentServer.url))
        {
            string [] urlArray = GameConfig.Instance.currentServer.url.Split(':');
            if (urlArray.Length == 2)
            {
                string ip = urlArray[0];
                int port = -1;
                if (Int32.TryParse(urlArray[1], out port))
                {
                    serverIp = ip;
                    serverPort = port;
                }
            }
        }

        lastConnectServer = Time.time;
        m_needExit = false;
        // The thread gets this instance as its argument and runs as a background thread, so it
        // does not keep the process alive.
        thread = new Thread(new ParameterizedThreadStart(ThreadChild));
        thread.IsBackground = true;
        thread.Start(this);
        Instance = this;
    }

    /// <summary>
    /// The polling thread is not joined. It stops on its next wake-up because thread no longer
    /// refers to it.
    /// </summary>
    public void DisConnectServer()
    {
        m_b_connected = false;

        try
        {
            if (null != m_sock && m_sock.Connected)
            {
                m_sock.Shutdown(SocketShutdown.Both);
                m_sock.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        if (null != thread)
        {
            thread = null;
        }
    }

    void OnDestroy()
    {
        DisConnectServer();

        Instance = null;
    }

    /// <summary>
    /// ThreadChild calls this to decide whether to reconnect, and OnRecievedData calls it to ignore
    /// late callbacks.
    /// </summary>
    public bool IsClose()
    {
        if (null == m_sock)
        {
            return true;
        }

        if (!m_sock.Connected)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs on the polling thread. It closes any earlier socket, opens a new IPv4 TCP socket with
    /// Nagle disabled, starts an async connect and returns 0 at once. connectCallback reports the
    /// outcome. IPAddress.Parse accepts only a numeric address and throws FormatException for a
    /// host name.
    /// </summary>
    public int connectSrv()
    {
        Debug.Log("[time=" + DateTime.Now + "]connect[" + serverIp + ":" + serverPort + "] Begin...");

        m_objCircularBuffer.Clear();
        m_b_connected = false;



        if (null != m_sock)
        {
            m_sock.Close();
        }

        //it's easy for tcp connection to sleep 75s+ in function "connect"(for no response from server)
        m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        m_sock.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);

        m_ipep = new IPEndPoint(IPAddress.Parse(serverIp), serverPort);

        IAsyncResult connResult = this.m_sock.BeginConnect(m_ipep, new AsyncCallback(connectCallback), m_sock);


        return 0;
    }

    /// <summary>
    /// An EndConnect exception is only logged; m_sock.Connected decides success. On failure this
    /// callback thread sleeps 5 seconds before returning.
    /// </summary>
    private void connectCallback(IAsyncResult asyncConnect)
    {
        try
        {
            ((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
        }
        catch (Exception e)
        {
            Debug.Log("EndConnect: " + e.Message);
        }

        if (this.m_sock.Connected)
        {
            Debug.Log("[time=" + DateTime.Now + "]connect[" + serverIp + ":" + serverPort + "] OK!");

            m_b_connected = true;

            SetupRecieveCallback(m_sock);
        }
        else
        {
            Debug.Log("[time=" + DateTime.Now + "]connect[" + serverIp + ":" + serverPort + "] fail!");
            m_b_connected = false;

            Thread.Sleep(5 * 1000);
        }
        m_b_connecting = false;
    }

    /// <summary>
    /// Only one receive is pending at a time; OnRecievedData starts the next one after it has
    /// handled the current data.
    /// </summary>
    private void SetupRecieveCallback(Socket sock)
    {
        try
        {
            AsyncCallback recieveData = new AsyncCallback(OnRecievedData);
            sock.BeginReceive(m_byBuff, 0, m_byBuff.Length, SocketFlags.None, recieveData, sock);
        }
        catch (Exception)
        {
            Debug.Log("Setup Recieve Callback failed!");
        }
    }

    private void OnRecievedData(IAsyncResult ar)
    {
        // The AsyncState check drops callbacks from a socket that a reconnect has replaced, so old
        // bytes never mix into the new stream.
        if (IsClose() || ar.AsyncState != m_sock)
        {
            return;
        }

        try
        {
            int bytesRead = m_sock.EndReceive(ar);
            Debug.Log("receive zip data length :" + bytesRead);
            if (bytesRead > 0)
            {
                // Example: capacity 81920, 70000 bytes held, 20000 read; 90000 exceeds 81920, so
                // the buffer grows to max(163840, 90000) = 163840.
                if (tempBuffSize + bytesRead > m_tempBuff.Length)
                {
                    Array.Resize(ref m_tempBuff, Math.Max(m_tempBuff.Length * 2, tempBuffSize + bytesRead));
                }

                Array.Copy(m_byBuff, 0, m_tempBuff, tempBuffSize, bytesRead);
                tempBuffSize += bytesRead;

                // Several messages can arrive in one read, and a message can span reads, so the
                // loop extracts every complete message and keeps the rest.
                int msgEnd = FindMsgEnd(m_tempBuff, tempBuffSize);
                while (msgEnd >= 0)
                {
                    byte[] msgBytes = new byte[msgEnd];
                    Array.Copy(m_tempBuff, 0, msgBytes, 0, msgEnd);
                    string sReceived = DecodeResponseLua(msgBytes);

                    if (!string.IsNullOrEmpty(sReceived))
                    {
                        lock (this)
                        {
                            recivedMsg.Add(sReceived);
                        }
                    }

                    //去掉"\www"后缀
                    int rest = tempBuffSize - msgEnd - 4;
                    // Example: size 100, msgEnd 30: rest is 66, bytes 34..99 move to 0..65, and
                    // indexes 66..99 are zeroed.
                    Array.Copy(m_tempBuff, msgEnd + 4, m_tempBuff, 0, rest);
                    Array.Clear(m_tempBuff, rest, tempBuffSize - rest);
                    tempBuffSize = rest;

                    msgEnd = FindMsgEnd(m_tempBuff, tempBuffSize);
                }




                // Every read with data is answered with a MsgType 1000 message. It is sent raw
                // with the delimiter, bypassing SendMsg's escaping.
                string msgPing = "{\"MsgType\":1000}" + "\\www";
                byte[] sdPing = System.Text.Encoding.Default.GetBytes(msgPing);
                m_sock.Send(sdPing, sdPing.Length, 0);


                Array.Clear(m_byBuff, 0, bytesRead);

                SetupRecieveCallback(m_sock);
            }
            else
            {
                Debug.Log("Client {0}, disconnected " + m_sock.RemoteEndPoint);
                m_sock.Shutdown(SocketShutdown.Both);
                m_sock.Close();

                m_b_connected = false;
                serverError = true;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Unusual error druing Recieve!" + e.Message);
            m_sock.Shutdown(SocketShutdown.Both);
            m_sock.Close();

            m_b_connected = false;
            m_b_connecting = false;
            serverError = true;
        }
    }

    /// <summary>
    /// Written by the receive callback thread and drained by Update; both lock this.
    /// </summary>
    List<string> recivedMsg = new List<string>();

    /// <summary>
    /// Returns the index of the first "\www", or -1 if none is found or there are fewer than 4
    /// bytes. For example, "ab\www" with size 6 returns 2.
    /// </summary>
    private static int FindMsgEnd(byte[] buff, int size)
    {
        for (int i = 0; i + 3 < size; i++)
        {
            if (buff[i] == '\\' && buff[i + 1] == 'w' && buff[i + 2] == 'w' && buff[i + 3] == 'w')
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Looks up the Lua function on first use and caches it. It runs only from Update, which holds
    /// the lock on this.
    /// </summary>
    void ProcessMsg(string sRecieved)
    {
        if (luaProcess == null)
        {
            luaProcess = LuaScriptMgr.Instance.GetLuaFunction("ProcessTcpJsonMsg");
        }
        luaProcess.Call(sRecieved);
    }
    
    private static string DecodeResponseLua(byte[] receive)
    {
        string result = null;

        // compress is fixed to true, so every message goes through Decompress and the UTF-8 branch
        // never runs.
        bool compress = true;

        if (compress)
        {
            result = Decompress(receive);
        }
        else
        {
            result = Encoding.UTF8.GetString(receive);
        }

        // The null or empty result is still returned; OnRecievedData drops it instead of adding it
        // to the queue.
        if (string.IsNullOrEmpty(result))
        {
			Debug.LogError("Invalid format for response lua.\n" + result);
        }

        return result;
    }

    /// <summary>
    /// Returns string.Empty for empty input and null if gzip decoding throws. Otherwise it reads in
    /// 20 KB chunks until Read returns 0, then decodes the bytes as UTF-8.
    /// </summary>
    private static string Decompress(byte[] receive)
    {
        if (receive.Length == 0)
        {
            return string.Empty;
        }


        string resPonseStr = null;
        try
        {
            byte[] buffer = receive; 
            GZipInputStream gzi = new GZipInputStream(new MemoryStream(buffer));
            MemoryStream re = new MemoryStream();

            int count = 0;
            byte[] data = new byte[1024 * 20];
            while ((count = gzi.Read(data, 0, data.Length)) != 0)
            {
                re.Write(data, 0, count);
            }

            byte[] decompressbyts = re.ToArray();
            resPonseStr = System.Text.Encoding.UTF8.GetString(decompressbyts);

        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Debug.LogError("Decompress failed.");
        }
        return resPonseStr;
    }

    /// <summary>
    /// Polls forever until m_needExit is set or this thread is no longer the client's current
    /// thread. Each pass sleeps 10 seconds, whether it reconnected or not.
    /// </summary>
    static private void ThreadChild(System.Object obj)
    {
        TcpJsonClient tcpClient = (TcpJsonClient)obj;

        while (true)
        {
            if (tcpClient.m_needExit || tcpClient.thread != Thread.CurrentThread)
            {
                break;
            }

            if (!tcpClient.IsClose())
            {
                System.Threading.Thread.Sleep(10000);
                continue;
            }

            tcpClient.connectSrv();
            System.Threading.Thread.Sleep(10000);

        }
    }

    /// <summary>
    /// Sends synchronously on the caller's thread, encoding with Encoding.Default. If not
    /// connected, the message is dropped with a warning.
    /// </summary>
    private void SendTcpJsonMsg(string msgSend)
    {
        if (!m_b_connected)
        {
            Debug.LogWarning("TcpJsonClent is not connected");
            return;
        }

        byte[] bytesToSend = System.Text.Encoding.Default.GetBytes(msgSend);
        int bytesSend = m_sock.Send(bytesToSend, bytesToSend.Length, 0);
        Debug.LogWarning("Real Send " + msgSend);
    }

    public static void SendMsg(string msgSend)
    {
        if (null == TcpJsonClient.Instance)
        {
            Debug.LogWarning("TcpJsonClent is not Init");
            return;
        }

        // The payload is URL-escaped before the delimiter is appended, so the receiver must
        // unescape it.
        TcpJsonClient.Instance.SendTcpJsonMsg(WWW.EscapeURL(msgSend) + "\\" + "www");
    }

    public void Update()
    {
        // ProcessMsg runs while the lock is held, so a receive callback waits until every queued
        // message has gone to Lua.
        lock (this)
        {
            for (int i = 0; i < recivedMsg.Count; i++)
            {
                ProcessMsg(recivedMsg[i]);
            }
            recivedMsg.Clear();
        }


        // Set on a socket thread and read here, so the dialog is always opened from the main
        // thread.
        if (serverError)
        {
            ShowError();
            serverError = false;
        }
    }

    void ShowError()
    {
        string title = GameLocalization.GetValue("error_fatal");  //严重错误
        string msg = string.Empty;
        int result = 0;

        // Whatever button is chosen, the callback loads the login scene.
        if (bjc == null)
            bjc = new MessageBoxPanel.MessageBoxHandle(delegate(MessageBoxResultTypes resultType)
            {

                    Scene.LoadScene(Scene.LOGIN_ID);

            });

        // The message is empty and the button type is the enum value 0.
        MessageBoxPanel.Show(title, msg, ( MessageBoxButtonTypes )result, bjc);
    }

}
