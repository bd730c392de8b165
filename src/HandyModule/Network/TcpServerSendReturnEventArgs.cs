/*
 * Event data pairing a client with a byte length, both set in the constructor and writable
 * afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace HandyModule.Network
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public class TcpServerSendReturnEventArgs : EventArgs
	{
		
		private IClient iClient;
		
		/// <summary>
		/// Stored as given; nothing here links it to an actual send or rejects negative values.
		/// </summary>
		private int byteLen;

		public TcpServerSendReturnEventArgs(IClient iClient, int byteLen)
		{
			this.iClient = iClient;
			this.byteLen = byteLen;
		}

		
		public IClient IClient
		{
			get
			{
				return iClient;
			}
			set
			{
				iClient = value;
			}
		}
		
		public int ByteLen
		{
			get
			{
				return byteLen;
			}
			set
			{
				byteLen = value;
			}
		}
	}
}
