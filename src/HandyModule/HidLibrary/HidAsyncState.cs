/*
 * Bundles two delegates, held only as object, into one fixed pair; the constructor stores both and
 * the properties return them unchanged, so callers must cast them back.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HandyModule.HidLibrary
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public class HidAsyncState
	{

        /// <summary>
        /// Readonly, so the pair cannot change after construction; null is not checked and is
        /// returned as is.
        /// </summary>
        private readonly object callerDelegate;

        private readonly object callbackDelegate;

		public HidAsyncState(object callerDelegate, object callbackDelegate)
		{
			this.callerDelegate = callerDelegate;
			this.callbackDelegate = callbackDelegate;
		}

		
		public object CallerDelegate
		{
			get
			{
				return callerDelegate;
			}
		}


		public object CallbackDelegate
		{
			get
			{
				return callbackDelegate;
			}
		}
	}
}
