using System.Runtime.InteropServices;

namespace Licensing.Core
{
	/// <summary>
	/// Device information read from a key, as DongleHelper.ReadDeviceInfo gives it. Nothing calls
	/// a member of it yet.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class LicenseChecker
	{
	}
}
