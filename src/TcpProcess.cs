/*
 * Keeps a TCP connection to a game server alive from a background thread and splits the received
 * byte stream into packets. init stores the credentials, and run starts ThreadChild, which calls
 * connectSrv whenever the client is neither connected nor connecting, and sends a heartbeat about
 * every 35 seconds while connected. Once connected, connectCallback sends a login packet and
 * starts the receive chain. receiveCallback reassembles packets whose length comes from a 10-byte
 * header and hands each to process_msg, which dispatches it through EventDispatcher by type. The
 * worker thread and the socket callbacks share the flags m_b_connected, m_b_connecting and
 * m_uid_check, and failures clear them so the loop reconnects.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System;

public class TcpProcess : MonoBehaviour
{
    //socket client
    private Socket m_clientSocket;

    //socket status
    bool m_b_connected = false;
    /// <summary>
    /// Set while a BeginConnect is outstanding, so ThreadChild waits instead of starting another
    /// connect; cleared by connectCallback or on the 5-second timeout.
    /// </summary>
    bool m_b_connecting = false;

    //recv
    byte[] m_buffer_rev = new byte[1024 * 200];
    /// <summary>
    /// Number of bytes held at the front of m_buffer_rev that are not yet consumed as packets; each
    /// new read appends after this offset.
    /// </summary>
    int m_buffer_rev_length = 0;

    Thread m_th;
    IPEndPoint m_ipep;

    //client info
    public int m_uid = 0;
    public string m_name = "";
    public string m_token = "";
    public byte[] m_token_key = new byte[33];

    //srv info
    public string m_srv_ip = "";
    public int m_srv_port = 0;

    /// <summary>
    /// Becomes true only when the server answers the login packet with a 14-byte command-1 reply
    /// whose result is 0; connectSrv and the failure paths reset it.
    /// </summary>
    public bool m_uid_check = false;

    //use msg data
    public static TcpProcess Instance = null;

    public TcpProcess()
    {
        
    }

    void Awake()
    {
        // Publishes this component as the static Instance; a later instance replaces an earlier
        // one.
        Instance = this;
    }

    void OnDestroy()
    {
        try
        {
            if (m_clientSocket != null)
            {
                // Shutdown can throw on a socket that never connected, so it is caught on its own
                // and Close still runs.
                try
                {
                    m_clientSocket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException e)
                {
                    Debug.Log(e.Message);
                }

                m_clientSocket.Close();

            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        if (m_th != null)
        {
            // The worker loop never ends by itself, so the thread is aborted here.
            m_th.Abort();
        }
    }

    /// <summary>
    /// Validates and stores the credentials and server address without connecting. Returns 1 if
    /// name or token is over 32 characters, otherwise 0. The cap keeps the login packet within its
    /// 128-byte buffer (at most 10+4+2+32+2+32 = 82 bytes). Call before run.
    /// </summary>
    public int init(int uid, string name, string token, string srv_ip, int srv_port)
    {
        m_buffer_rev = new byte[1024 * 200];
        m_token_key = new byte[33];

        if (name.Length > 32 || token.Length > 32)
        {
            return 1;
        }

        m_uid = uid;
        m_name = name;
        m_token = token;

        m_srv_ip = srv_ip;
        m_srv_port = srv_port;

        m_uid_check = false;

        return 0;
    }

    public void run()
    {
        // IsBackground lets the process exit without waiting for this endless loop; the instance
        // is passed in because ThreadChild is static.
        m_th = new Thread(new ParameterizedThreadStart(ThreadChild)) { IsBackground = true };

        m_th.Start(this);
    }

    //线程子函数
    static void ThreadChild(object obj)
    {
        // Counts 5-second sleeps while connected; after the seventh (count > 6, about 35 s) a
        // heartbeat is sent and the count restarts.
        int count = 0;

        TcpProcess tp = (TcpProcess)obj;

        //主循环进行事件收发处理
        while (true)
        {
            if (tp.m_b_connected)
            {
                Thread.Sleep(5000);

                count++;

                if (count > 6)
                {
                    count = 0;
                    tp.send_1_999();
                }
            }
            else if (tp.m_b_connecting)
            {
                Thread.Sleep(5000);  //if socket connecting,wait a while
            }
            else
            {
                // Blocks this thread for up to 5 seconds while the connect completes.
                tp.connectSrv();
            }
        }
    }

    //连接服务器
    public int connectSrv()
    {
        // Opens a fresh non-blocking socket and waits up to 5 seconds for the asynchronous
        // connect. It always returns 0; success shows only through m_b_connected, which
        // connectCallback sets.
        Debug.Log("[time=" + DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] Begin...");

        // Bytes left over from the previous connection must not be parsed as the start of the new
        // stream.
        m_buffer_rev_length = 0;

        m_b_connected = false;
        m_uid_check = false;


        m_clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // IPAddress.Parse accepts only a literal address and throws on anything else, such as a
        // host name.
        m_ipep = new IPEndPoint(IPAddress.Parse(m_srv_ip), m_srv_port);

        /*The same applies to all asynchronous methods performed
        on a Socket instance. Attempting to access a field or
        property of a Socket instance while it is still processing
        an asynchronous method throws an InvalidOperationException
        exception*/

        m_clientSocket.Blocking = false;

        // Set before BeginConnect so the worker thread already sees a connect in progress.
        m_b_connecting = true;
        IAsyncResult result = m_clientSocket.BeginConnect(m_ipep, new AsyncCallback(connectCallback), m_clientSocket);

        bool success = result.AsyncWaitHandle.WaitOne(5000, true);
        if (!success)
        {
            m_clientSocket.Close();
            m_b_connecting = false;

            Debug.Log("[time=" + DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] Time out!");
        }
        return 0;
    }

    //连接服务器回调函数
    private void connectCallback(IAsyncResult asyncConnect)
    {
        // Errors from EndConnect are only logged; the socket's Connected property decides which
        // branch runs.
        try
        {
            ((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
        }
        catch (Exception e)
        {
            Debug.Log("[time=" + DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] " + e.Message);
        }

        if (m_clientSocket.Connected)
        {
            Debug.Log("[time=" + DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] OK!");

            m_b_connected = true;

            // This first read is limited to 2048 bytes; receiveCallback later rearms it with the
            // buffer's full remaining capacity.
            m_clientSocket.BeginReceive(m_buffer_rev, m_buffer_rev_length, 2048 - m_buffer_rev_length, SocketFlags.None, new AsyncCallback(receiveCallback), m_clientSocket);//开启异步接收消息

            //send login info
            if (!m_uid_check)
            {
                // Login packet layout: header, uid (4 bytes), name length (2), name bytes, token
                // length (2), token bytes, with integers in host byte order from BitConverter.
                // Example: name "bob" and an 8-character token give 10+4+2+3+2+8 = 29 bytes.
                byte[] send_buffer = new byte[128];

                pkg_head send_head = new pkg_head();
                send_head.command    = 1;
                send_head.type       = 1;
                send_head.uid        = 0;

                // The payload starts after the 10-byte header, which send_head.packet fills in
                // below.
                short pos = 10;

                byte[] uid_bytes = BitConverter.GetBytes(m_uid);
                Array.Copy(uid_bytes, 0, send_buffer, pos, 4);
                pos += 4;

                short name_length = (short)m_name.Length;
                byte[] name_length_bytes = BitConverter.GetBytes(name_length);
                Array.Copy(name_length_bytes, 0, send_buffer, pos, 2);
                pos += 2;

                for (int i = 0; i < m_name.Length; i++)
                {
                    // Each char is cut to its low byte, so only single-byte characters arrive
                    // intact.
                    send_buffer[pos + i] = (byte)m_name[i];
                }
                pos += (short)m_name.Length;

                short token_length = (short)m_token.Length;
                byte[] token_length_bytes = BitConverter.GetBytes(token_length);
                Array.Copy(token_length_bytes, 0, send_buffer, pos, 2);
                pos += 2;

                for (int i = 0; i < m_token.Length; i++)
                {
                    send_buffer[pos + i] = (byte)m_token[i];
                }
                pos += (short)m_token.Length;

                // The header's length covers header plus payload and is also the number of bytes
                // sent.
                send_head.length = pos;
                send_head.packet(send_buffer);

                int ret = m_clientSocket.Send(send_buffer, send_head.length, SocketFlags.None);

                Debug.Log("[time=" + DateTime.Now + "]send login info = " + ret);
            }
        }
        else
        {
            Debug.Log("[time=" + DateTime.Now + "]connect[" + m_srv_ip + ":" + m_srv_port + "] fail!");
            m_b_connected = false;
            // Sleeping here keeps m_b_connecting set, so the worker thread waits instead of
            // retrying at once.
            Thread.Sleep(5000); //if socket connected fail,wait a while

        }

        m_b_connecting = false;

        return;
    }

    //接收服务器消息
    private void receiveCallback(IAsyncResult asyncReceive)
    {
        int iRecSize;
        try
        {
            // A read error closes the socket and clears the flags so ThreadChild reconnects.
            iRecSize = m_clientSocket.EndReceive(asyncReceive);
        }
        catch (Exception e)
        {
            Debug.Log("[time=" + DateTime.Now + "][" + m_srv_ip + ":" + m_srv_port + "] " + e.Message);

            m_clientSocket.Close();
            m_buffer_rev_length = 0;

            m_b_connected = false;
            m_uid_check = false;
            return;
        }

        if (iRecSize > 0)
        {
            // Peels off every complete packet, then rearms the read; a zero-byte read means the
            // peer closed and tears the connection down.
            m_buffer_rev_length += iRecSize;

            //the data is too small, receive again
            while (m_buffer_rev_length >= 10)
            {
                // The header always sits at the buffer start, because consumed packets are shifted
                // out below.
                pkg_head head = new pkg_head();
                head.unpacket(m_buffer_rev);

                // A declared length under 10 would never advance the buffer, so the connection is
                // dropped instead of looping.
                if (head.length < 10)
                {
                    Debug.Log("[time=" + DateTime.Now + "][" + m_srv_ip + ":" + m_srv_port + "] invalid packet length " + head.length + ", close");

                    m_clientSocket.Shutdown(SocketShutdown.Both);
                    m_clientSocket.Close();
                    m_buffer_rev_length = 0;

                    m_b_connected = false;
                    m_uid_check = false;
                    return;
                }

                if (m_buffer_rev_length >= head.length)
                {
                    process_msg(m_buffer_rev, head.length);

                    //std.move buffer
                    if (m_buffer_rev_length == head.length)
                    {
                        m_buffer_rev_length = 0;
                    }
                    else
                    {
                        // Example: with 25 bytes held and a 14-byte packet processed, 11 bytes
                        // move to the front; if the next header declares 20, the loop breaks and
                        // the next read appends at offset 11.
                        Array.Copy(m_buffer_rev, head.length, m_buffer_rev, 0, m_buffer_rev_length - head.length);

                        m_buffer_rev_length -= head.length;
                    }
                }
                else
                {
                    break;
                }
            }

            //begin next receive
            m_clientSocket.BeginReceive(m_buffer_rev, m_buffer_rev_length, m_buffer_rev.Length - m_buffer_rev_length, SocketFlags.None, new AsyncCallback(receiveCallback), m_clientSocket);

        }
        else
        {
            Debug.Log("[time=" + DateTime.Now + "][" + m_srv_ip + ":" + m_srv_port + "] close");

            m_clientSocket.Shutdown(SocketShutdown.Both);
            m_clientSocket.Close();
            m_buffer_rev_length = 0;

            m_b_connected = false;
            m_uid_check = false;

        }
    }

    
    /// <summary>
    /// Sends an already framed packet synchronously. Returns the byte count, 0 when no socket
    /// exists yet, or -1 when not connected or Send throws; on -1 the flags are cleared so the
    /// worker thread reconnects.
    /// </summary>
    public int sendData(byte[] send_buffer, int length)
    {
        if (m_clientSocket == null)
        {
            return 0;
        }

        int ret = -1;

        if (m_clientSocket.Connected)
        {
            try
            {
                ret = m_clientSocket.Send(send_buffer, length, SocketFlags.None);
            }
            catch (SocketException e)
            {
                Debug.Log("[time=" + DateTime.Now + "][" + m_srv_ip + ":" + m_srv_port + "] send " + e.Message);
            }
        }

        if(ret <0)
        {
            m_b_connected = false;
            m_uid_check = false;
        }
        return ret;
    }

    //发送心跳
    public void send_1_999()
    {
        // The heartbeat is a bare 10-byte header with type 1 and command 999; a failed send clears
        // the flags so the loop reconnects.
        byte[] send_buffer = new byte[10];

        pkg_head send_head = new pkg_head();
        send_head.type       = 1;
        send_head.command    = 999;
        send_head.uid        = 0;
        send_head.length     = 10;
        send_head.packet(send_buffer);

        if (m_clientSocket.Connected)
        {
            int ret = -1;
            try
            {
                ret = m_clientSocket.Send(send_buffer, send_head.length, SocketFlags.None);
            }
            catch (SocketException e)
            {
                Debug.Log("[time=" + DateTime.Now + "][" + m_srv_ip + ":" + m_srv_port + "] heartbeat " + e.Message);
            }
            if (ret < 0)
            {
                m_b_connected = false;
                m_uid_check = false;
            }
        }

    }

   

    //process service msg
    public void process_msg(byte[] msg_data,int length)
    {
        // Copies the packet into a pkg_msg for listeners, because later reads reuse m_buffer_rev,
        // then dispatches by header type. It is called from receiveCallback, so it runs on the
        // socket callback thread.
        pkg_msg msg_pkg = new pkg_msg();
        msg_pkg.pkg_msg_context = new byte[length];
        Array.Copy(msg_data, msg_pkg.pkg_msg_context, length);
        msg_pkg.pkg_msg_length = length;

        pkg_head head = new pkg_head();
        head.unpacket(msg_data);

        Debug.Log("[time=" + DateTime.Now + "]mm process_msg:[" + head.length + "][" + head.type + "][" + head.command + "]");
       

        switch (head.type)
        {
            //login
            case 1:
                // Every type-1 packet is dispatched before any login result is examined.
                EventDispatcher.Instance().DispatchEvent<object>("process_msg_login", msg_pkg);

                // A login reply is the header plus a 4-byte result at offset 10; 0 marks the user
                // as checked, and any other value clears the check.
                if (head.command == 1 && head.length == 14)
                {
                    int ret = System.BitConverter.ToInt32(msg_data, 10);
                    if (ret == 0)
                    {
                        m_uid_check = true;
                        Debug.Log("check user OK");
                    }
                    else
                    {
                        m_uid_check = false;
                        Debug.Log("check user false");

                    }
                }
                break;
            //chat
            case 10:   
                // Type 10 goes out as a chat event; other types are ignored.
                EventDispatcher.Instance().DispatchEvent<object>("process_msg_chat", msg_pkg);
                break;

            default:
                break;

        }


    }

    
}
