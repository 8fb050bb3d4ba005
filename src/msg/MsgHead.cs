// The head of every binary message.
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
