/*
 * Collects static methods for logging, sending and reading raw byte buffers, readiness,
 * authorization, PIN and key checks, device and version queries. It also has factories that return
 * a DongleRecord, a DongleClock and three types from the Licensing namespaces. The class declares
 * no fields, so its methods share no state and need no call order among themselves.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DongleHelpers
{
	/// <summary>
	/// A static class has no instance fields, so this layout attribute has no data to arrange.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal static class DongleHelper
	{
		/// <summary>
		/// NoInlining keeps each helper its own call frame, so it appears by name in stack traces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteLog(string message)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SendBuffer(byte[] buffer)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte[] ReadBuffer()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Dictionary<string, string> GetParameters()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetDeviceId()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAuthorized()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetVersion()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ValidatePin(string pin)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ValidateKey(string key)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DongleData.DongleRecord CreateRecord()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DongleTime.DongleClock CreateClock()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Licensing.Core.LicenseChecker ReadDeviceInfo()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Licensing.Shared.LicenseValidator ReadStatus()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Licensing.Storage.LicenseRecord GetConfig()
		{
			return null;
		}
	}
}
