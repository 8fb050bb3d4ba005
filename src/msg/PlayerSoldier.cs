/*
 * Packed layout: a ushort nNum followed by a fixed array of four BattleSoldier.
 */
using System.Runtime.InteropServices;

namespace msg
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct PlayerSoldier
	{
		public ushort nNum;
		[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=4)]
		BattleSoldier[] m_Player;
	}
}
