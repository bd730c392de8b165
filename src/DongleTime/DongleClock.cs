/*
 * Declares a clock value with a synced flag and a DateTime field, get_/set_ accessor pairs for
 * both, and a ToString override.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DongleTime
{
	/// <summary>
	/// Auto layout leaves field order to the runtime, so this class cannot be marshalled to native
	/// code as a formatted type.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class DongleClock
	{
		private bool synced;

		private DateTime utcTime;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal bool get_Synced()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal void set_Synced(bool value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining), SpecialName]
		internal DateTime get_UtcTime()
		{
			return default(DateTime);
		}

		[SpecialName, MethodImpl(MethodImplOptions.NoInlining)]
		internal void set_UtcTime(System.DateTime value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return null;
		}
	}
}
