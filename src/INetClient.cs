/*
 * Keeps one TCP connection to a configured server from a background thread, receives bytes
 * asynchronously into a ring buffer, and cuts them into length-prefixed messages for subclasses.
 * Init stores the target and starts the thread, which calls connectSrv whenever the socket is
 * closed. On success, connectCallback starts receiving and invokes the caller's callback. Each
 * receive appends to the buffer, runs Process, then posts the next receive, so only one receive
 * into m_byBuff is pending at a time. Subclasses override HandleMsg, OnClose and BeforeConnect,
 * and Close stops the thread loop and drops the socket.
 */
using System;
using System.Threading;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

/// <summary>
/// 网络连接管理
/// </summary>
public class INetClient : MonoBehaviour
{

    private Socket m_sock = null;
    private Thread m_th = null;

    private bool m_b_connected = false;
    private bool m_b_connecting = false;

    /// <summary>
    /// Holds the ticks of the last connect attempt; 0 means none yet, which isTimeOut treats as
    /// timed out.
    /// </summary>
    public long connectTime = 0;

    private string m_srv_ip;
    private int m_srv_port = 0;

    System.Action funcConnect;

    CCircularBuffer m_objCircularBuffer = new CCircularBuffer(1024 * 100);
    byte[] m_byBuff = new byte[2048]; //一次接2K
    private bool m_needExit;



    /// <summary>
    /// Close also sets the exit flag, but the thread may be in a 10-second sleep, so it is aborted
    /// as well.
    /// </summary>
    void OnDestroy()
    {
        try
        {
            Close();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
        if (m_th != null)
        {
            m_th.Abort();
        }
    }

    IPEndPoint m_ipep;

    /// <summary>
    /// Close runs first so any old socket is dropped, and its exit flag is then cleared so the new
    /// thread's loop keeps running.
    /// </summary>
    public void Init(string srv_ip, int srv_port, System.Action connect)
    {
        Close();
        m_srv_ip = srv_ip;
        m_srv_port = srv_port;
        funcConnect = connect;
        m_needExit  = false;
        connectTime = 0;
        run();
    }

    private void run()
    {
        m_th = new Thread(ThreadChild);
        m_th.IsBackground = true;
        m_th.Start(this);
    }

    /// <summary>
    /// Each pass stops when the exit flag is set or a later Init has started another thread, idles
    /// 10 s while connected, and otherwise calls connectSrv and waits 10 s. An exception from
    /// connectSrv is logged and the loop retries at once, without the sleep.
    /// </summary>
    static void ThreadChild(object obj)
    {
        INetClient pThis = (INetClient)obj;

        while (true)
        {
            if(pThis.m_needExit || pThis.m_th != Thread.CurrentThread)
            {
                break;
            }
            if (!pThis.IsClose())
            {
                Thread.Sleep(10 * 1000);
                continue;
            }

            try
            {
                pThis.connectSrv();

                Thread.Sleep(10 * 1000);
                continue;
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("[time=" + System.DateTime.Now + "]connect error" + e.Message);
            }
        }
    }

    /// <summary>
    /// Falls back to the given string and IPv4. Only a non-empty result of the form
    /// address&amp;&amp;ipv6 from IOSUtils.GetIPv6 switches to that address and IPv6; any other
    /// result, or an exception, keeps the fallback.
    /// </summary>
    private void getIPType(string serverIp, out string newServerIp, out AddressFamily mIPType)
    {
        mIPType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {
            string ipv6 = IOSUtils.GetIPv6(serverIp);
            if (!string.IsNullOrEmpty(ipv6))
            {
                string[] subStrList = Regex.Split(ipv6, "&&");
                if (subStrList != null && subStrList.Length >= 2)
                {
                    string ipType = subStrList[1];
                    if (ipType == "ipv6")
                    {
                        newServerIp = subStrList[0];
                        mIPType = AddressFamily.InterNetworkV6;
                        return;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("GetIPv6 error:" + ex.Message);
        }
    }

    /// <summary>
    /// Returns the last IPv4 or IPv6 address resolved for the name, or null if there is none.
    /// isipv6 becomes true if any IPv6 address was seen and is never set back to false.
    /// </summary>
    private IPAddress GetDnsAddress(string strDns, ref bool isipv6)
    {
        IPAddress serverIp = null;
        IPAddress[] addresses;
        addresses = Dns.GetHostAddresses(strDns); //根据域名获取ip地址
        foreach (IPAddress ip in addresses)
        {
            if (AddressFamily.InterNetwork.Equals(ip.AddressFamily))
            {
                serverIp = ip;
            }
            else if (AddressFamily.InterNetworkV6.Equals(ip.AddressFamily))
            {
                serverIp = ip;
                isipv6 = true;
            }
        }
        return serverIp;
    }

    /// <summary>
    /// Ticks are 100 ns, so 1000 * 10000 * 8 = 80,000,000 ticks is 8 seconds; a new attempt is
    /// allowed only that long after the previous one.
    /// </summary>
    public bool isTimeOut()
    {
        return connectTime == 0 || ( Mathf.Abs((System.DateTime.Now.Ticks - connectTime)) > (1000 * 10000L * 8) );
    }

   
    // ret 0 success
    public int connectSrv()
    {
        // Returns 2 when the subclass refuses, 1 when an attempt started less than 8 s ago, and 0
        // once BeginConnect has been issued; the outcome arrives later in connectCallback.
        if (!BeforeConnect())
        {
            return 2;
        }
        if (!isTimeOut())
        {
            return 1;
        }

        connectTime = System.DateTime.Now.Ticks; ;
        Debug.Log("[time=" + System.DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] Begin...");
        // Bytes left from an earlier connection are dropped before the new socket is made, so
        // Process does not parse them against the new stream.
        m_objCircularBuffer.Clear();
        m_b_connected = false;
        m_b_connecting = true;
        string newServerIp = string.Empty;
        AddressFamily mIPType = AddressFamily.InterNetwork;
        getIPType(m_srv_ip, out newServerIp, out mIPType);

        // The socket is rebuilt each time because its family must match the one getIPType picked.
        if (m_sock != null)
        {
            m_sock.Close();
            m_sock = null;
        }
        m_sock = new Socket(mIPType, SocketType.Stream, ProtocolType.Tcp);
        m_sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        m_sock.BeginConnect(newServerIp, m_srv_port, new AsyncCallback(connectCallback), m_sock);
        return 0;

    }

    /// <summary>
    /// Runs on a thread-pool thread when the connect attempt ends and judges success by Connected.
    /// On success it starts receiving before calling funcConnect, so no data is missed while the
    /// callback runs.
    /// </summary>
    private void connectCallback(IAsyncResult asyncConnect)
    {
        try
        {
            ((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
        }
        catch (Exception e)
        {
            Debug.Log("[time=" + System.DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] " + e.Message);
        }

        if (m_sock == null)
        {
            return;
        }
        if (m_sock.Connected)
        {
            Debug.Log("[time=" + System.DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] OK!");
            m_b_connected = true;
            SetupRecieveCallback(m_sock);
            funcConnect();
        }
        else
        {
            Debug.Log("[time=" + System.DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] fail!");
            m_b_connected = false;
        }
        m_b_connecting = false;
    }

    // ture if proccess some
    public bool Process()
    {
        // Each pass peeks the 2-byte length without consuming it, so nLen counts the prefix too,
        // and HandleMsg gets all nLen bytes, prefix included. Example: with 10 bytes buffered and
        // a length of 6, bytes 0–5 are passed on and 4 remain. That stops the loop, since it needs
        // more than HeadLen (4) bytes. A length outside 1..40960 discards everything buffered.
        bool bProccess = false;
        int nLen;
        int HeadLen = 4;

        while (m_objCircularBuffer.GetLength() > HeadLen)
        {
            nLen = m_objCircularBuffer.readshort();
            if (nLen > 1024 * 40 || nLen <= 0)
            {
                Debug.LogWarning("[time=" + System.DateTime.Now + "] Process Failed, Size:" + nLen);
                m_objCircularBuffer.Clear();
                break;
            }
            // An incomplete message stays buffered until more bytes arrive and Process runs again.
            if (m_objCircularBuffer.GetLength() < nLen)
            {
                break;
            }

            // copy msg
            byte[] msgDat = new byte[nLen];
            m_objCircularBuffer.Read(msgDat, nLen);

            HandleMsg(msgDat);
            bProccess = true;
        }
        // OnClose is called on every pass where the socket is missing or disconnected, not just
        // the first.
        if (m_sock == null || !m_sock.Connected)
        {
            OnClose();
        }

        return bProccess;
    }
    public virtual void OnClose() { } 
    public virtual void HandleMsg(byte[] MsgBuf) { } 
    public virtual bool BeforeConnect() { return true; } 
    /// <summary>
    /// A positive count is appended and parsed before the next receive is posted, because that
    /// receive reuses m_byBuff. A count of 0 means the peer closed. Any exception, including the
    /// buffer-overflow one, shuts down and closes the socket.
    /// </summary>
    private void OnRecievedData(IAsyncResult ar)
    {
        if (IsClose())
        {
            return;
        }
        Socket sock = (Socket)ar.AsyncState;
        try
        {
            int nRead = sock.EndReceive(ar);
            if (nRead > 0)
            {
                if (!m_objCircularBuffer.Write(m_byBuff, nRead))
                {
                    throw new InvalidOperationException("Receive buffer overflow, size:" + nRead);
                }

                Process();
                SetupRecieveCallback(sock);
            }
            else
            {
                Debug.LogWarning(string.Format("Client {0}, disconnected", sock.RemoteEndPoint));
                sock.Shutdown(SocketShutdown.Both);
                sock.Close();
                m_b_connected = false;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Unusual error druing Recieve!" + e.Message);
            try
            {
                sock.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e1)
            {
                Debug.LogWarning("Shutdown error:" + e1.Message);
            }
            sock.Close();
            m_b_connected = false;
            m_b_connecting = false;
        }
    }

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

    /// <summary>
    /// Setting m_needExit ends the background loop at its next check, so nothing reconnects until
    /// Init runs again.
    /// </summary>
    public void Close()
    {
        if (m_sock != null)
        {
            try
            {
                if (m_sock.Connected)
                {
                    m_sock.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Close Shutdown" + e.Message);
            }
            m_sock.Close();
        }

        m_sock = null;
        m_needExit = true;
    }

    public bool IsClose()
    {
        if (m_sock == null)
        {
            return true;
        }

        if (m_sock.Connected == false)
        {
            return true;
        }
        return false;
    }

    public bool HasSocket()
    {
        return m_sock != null;
    }

    /// <summary>
    /// Returns the number of bytes the socket accepted, or 0 when not connected or when sending
    /// throws.
    /// </summary>
    public int Send(byte[] msgBuf)
    {
        if (m_sock == null || !m_sock.Connected)
        {
            Debug.Log("Must be connected to Send a message");
            m_b_connected = false;
            return 0;
        }


        try
        {
            return m_sock.Send(msgBuf, msgBuf.Length, SocketFlags.None);
        }
        catch (Exception e)
        {
            Debug.Log("Send Message Failed!" + e.Message);
        }
        return 0;
    }
    /// <summary>
    /// Works like Send but sends only the first nLen bytes of msgBuf.
    /// </summary>
    public int SendByLua(byte[] msgBuf, int nLen)
    {
        if (m_sock == null || !m_sock.Connected)
        {
            Debug.Log("Must be connected to Send a message");
            m_b_connected = false;
            return 0;
        }


        try
        {
            return m_sock.Send(msgBuf, nLen, SocketFlags.None);
        }
        catch (Exception e)
        {
            Debug.Log("Send Message Failed!" + e.Message);
        }
        return 0;
    }

}
