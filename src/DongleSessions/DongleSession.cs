using System.Runtime.InteropServices;

namespace DongleSessions
{
	/// <summary>
	/// An open session with a key, as DongleRecord holds it. Nothing calls a member of it yet.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class DongleSession
	{
	}
}
