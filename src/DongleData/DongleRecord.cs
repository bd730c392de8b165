/*
 * Declares a record type with private fields for an enabled flag, a DongleSessions.DongleSession
 * reference, a retry count and an offset, each with a get_/set_ accessor pair, plus a ToString
 * override.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DongleData
{
	/// <summary>
	/// Auto layout lets the runtime order these fields as it likes, so the type has no fixed memory
	/// layout and cannot be marshalled to the native dongle calls as a formatted structure.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class DongleRecord
	{
		private bool enabled;

		private DongleSessions.DongleSession session;

		private int retryCount;

		private int offset;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal bool get_Enabled()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void set_Enabled(bool value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal DongleSessions.DongleSession get_Session()
		{
			return null;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void set_Session(DongleSessions.DongleSession value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal int get_RetryCount()
		{
			return 0;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void set_RetryCount(int value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal int get_Offset()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void set_Offset(int value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return null;
		}
	}
}
