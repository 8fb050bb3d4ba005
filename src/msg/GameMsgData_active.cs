/*
 * Action codes for the PK3 mode, plus a ready message that holds only MsgHead and a two-byte
 * action code.
 */
using System.Runtime.InteropServices;

namespace msg
{
    public enum PK3_CMD
    {
        PK3_SCORE = 1,
        PK3_TIME = 2,
        PK3_GAMEOVER = 3,

        PK3_READY = 4,
        PK3_BEGIN = 5,
        PK3_CLEAR = 6,
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK3_READY_ST
    {
        public MsgHead msgHead;
        public ushort usAction;
    }
}
