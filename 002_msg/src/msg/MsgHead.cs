// The head of every binary message: its whole size in bytes, then its type (MsgType).
using System.Runtime.InteropServices;

namespace msg
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsgHead
    {
        public ushort usSize;
        public ushort usType;
    }
}
