/*
 * Converts a string into bytes in a shared static buffer and hands them to NetManager.SendByLua.
 * Characters from index 2 on take one byte each, or their UTF-8 bytes when above 255. Bytes 0 and
 * 1 are copied from the string, or replaced by the new size when the encoding grew it.
 */
using UnityEngine;

class LuaNet
{
    public static byte[] s_SendBuf = new byte[1024];

    public static void SendMsg(string msgBuf)
    {

        if (string.IsNullOrEmpty(msgBuf))
            return;

        char[] charBuf = msgBuf.ToCharArray();
        int msg_size = charBuf.Length;
        int i = 2;
        // Three bytes per character is enough room for the UTF-8 form of any single UTF-16
        // character.
        if (s_SendBuf.Length < charBuf.Length * 3)
            s_SendBuf = new byte[charBuf.Length * 3];
        for (int index = 2; index < charBuf.Length; index++)
        {
            if (charBuf[index] > 255)
            {
                byte[] byteBuf = System.Text.Encoding.UTF8.GetBytes("" + charBuf[index]);
                for (int j = 0; j < byteBuf.Length; j++)
                {
                    s_SendBuf[i++] = byteBuf[j];
                }
                // For "AB你", '你' encodes to three bytes, so msg_size grows from 3 to 5 and the
                // header bytes become 5 and 0.
                msg_size += byteBuf.Length - 1;
            }
            else
            {
                s_SendBuf[i++] = (byte)charBuf[index];
            }
        }

        if (msg_size > charBuf.Length)
        {
            s_SendBuf[0] = (byte)(msg_size & 0x000000FF);
            s_SendBuf[1] = (byte)((msg_size & 0x0000FF00) >> 8);
        }
        else
        {
            s_SendBuf[0] = (byte)charBuf[0];
            s_SendBuf[1] = (byte)charBuf[1];
        }

        NetManager.Instance().SendByLua(s_SendBuf, msg_size);
    }
}
