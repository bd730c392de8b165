using System.Runtime.InteropServices;

namespace Licensing.Shared
{
	/// <summary>
	/// Key status, as DongleHelper.ReadStatus gives it. Nothing calls a member of it yet.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class LicenseValidator
	{
	}
}
