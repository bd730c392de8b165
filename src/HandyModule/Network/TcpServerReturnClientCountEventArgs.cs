/*
 * Event data that reports a client count as a plain int; the constructor and setter accept any
 * value, including zero or negative, with no range check.
 */
using System;
using System.Runtime.InteropServices;

namespace HandyModule.Network
{

	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public class TcpServerReturnClientCountEventArgs : EventArgs
	{
		
		private int clientCount;

		public TcpServerReturnClientCountEventArgs(int clientCount)
		{
			this.clientCount = clientCount;
		}

		
		public int ClientCount
		{
			get
			{
				return clientCount;
			}
			set
			{
				clientCount = value;
			}
		}
	}
}
