using System.Runtime.InteropServices;

namespace Licensing.Storage
{
	/// <summary>
	/// Stored key configuration, as DongleHelper.GetConfig gives it. Nothing calls a member of it
	/// yet.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class LicenseRecord
	{
	}
}
