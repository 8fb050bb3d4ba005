// Chat over the game connection, in MSG_ACTION_CHAT_DATA.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace msg
{
    public class MsgChat : CMsg
    {
        /// <summary>
        /// Returns false without building when the content exceeds 512 UTF-8 bytes; otherwise it
        /// returns ConvertStruct's result.
        /// </summary>
        public bool CreateChat(CHAT_CMD cmd, long target, string name, byte channel, int sendIndex, string content)
        {
            MSG_ACTION_CHAT_DATA chat = new MSG_ACTION_CHAT_DATA();
            chat.content = new byte[512];
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            if (bytes.Length > chat.content.Length)
                return false;

            chat.msgHead.usType = (ushort)MsgType.CHAT;
            // The size counts the whole 512-byte content array, not just len bytes.
            chat.msgHead.usSize = (ushort)Marshal.SizeOf(chat);
            chat.usAction = (ushort)cmd;
            chat.target = target;
            chat.name = name;
            chat.channel = channel;
            chat.sendTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            chat.sendIndex = sendIndex;
            chat.len = (ushort)bytes.Length;
            bytes.CopyTo(chat.content, 0);

            return ConvertStruct(chat);
        }

        /// <summary>
        /// Reads fields in the order of MSG_ACTION_CHAT_DATA, with the sender in the target slot.
        /// </summary>
        public override void Process()
        {
            ParseShort();
            ParseShort();
            CHAT_CMD cmd = (CHAT_CMD)ParseShort();
            long sender = ParseInt64();
            string name = ParseString(32);
            byte channel = ParseByte();
            int sendTime = ParseInt();
            int sendIndex = ParseInt();
            ushort len = (ushort)ParseShort();
            // Only len bytes of content are read and decoded as UTF-8, then everything is handed
            // to ChatClient.instance.
            string content = Encoding.UTF8.GetString(GetBytes(len));

            ChatClient.instance.OnReceiveMessage(cmd, sender, name, channel, sendTime, sendIndex, content);
        }
    }
}
