/*
 * Event data for one log entry: the client involved, a log type and the message text, all set in
 * the constructor and left writable through the properties.
 */
using System;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HandyModule.Network
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public class TcpServerLogEventArgs : EventArgs
	{
		
		private IClient iClient;
		
		private LogType logType;
		
		private string logMsg;
		
		/// <summary>
		/// Arguments are stored as given with no validation, so the client or message may be null.
		/// </summary>
		public TcpServerLogEventArgs(IClient iClient, LogType logType, string logMsg)
		{
			this.iClient = iClient;
			this.logType = logType;
			this.logMsg = logMsg;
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
		
		public LogType LogType
		{
			get
			{
				return logType;
			}
			set
			{
				logType = value;
			}
		}
		
		public string LogMsg
		{
			get
			{
				return logMsg;
			}
			set
			{
				logMsg = value;
			}
		}
	}
}
