// Keep-alive messages.
using System.Runtime.InteropServices;

namespace msg
{
    public class MsgKeepLife : CMsg
    {
        /// <summary>
        /// A ping is just the head under KEEPLIFE_REQ plus the CMD_PING action.
        /// </summary>
        public bool CreatePing()
        {
            MSG_INFO ping = new MSG_INFO();
            ping.msgHead.usType = (ushort)MsgType.KEEPLIFE_REQ;
            ping.msgHead.usSize = (ushort)Marshal.SizeOf(ping);
            ping.usAction = (ushort)KEEPLIFE_CMD.CMD_PING;

            return ConvertStruct(ping);
        }

        public override void Process()
        {
            ParseShort();
            ParseShort();
            KEEPLIFE_CMD cmd = (KEEPLIFE_CMD)ParseShort();

            // Only a ping answer is acted on, and only when the FPS display exists; it is told
            // that the ping came back.
            if (cmd == KEEPLIFE_CMD.CMD_PING && GuiShowFps.GetInstance() != null)
            {
                GuiShowFps.GetInstance().OnPingOK();
            }
        }
    }
}
