using System;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Threading;

namespace HandyModule
{
	#region SimpleClient

	/// <summary>
	/// Client for one TCP endpoint. An event with no handler attached is skipped.
	/// </summary>
	public class SimpleClient
	{
		// 创建事件

		// 当重新连接时
		public event EventHandler<SocketMessagedEventArgs> OnReconnectEvent;
		// 当连接成功时
		public event EventHandler<SocketMessagedEventArgs> OnConnectEvent;
		// 当连接断开时
		public event EventHandler<SocketMessagedEventArgs> OnDisconnectEvent;
		// 当收到数据时
		public event EventHandler<SocketReceivedEventArgs> OnReceivedEvent;
		// 当发送数据时
		public event EventHandler<SocketMessagedEventArgs> OnSendDataEvent;
		// 当发送文字时
		public event EventHandler<SocketMessagedEventArgs> OnSendTextEvent;
		// 当发送文件时
		public event EventHandler<SocketMessagedEventArgs> OnSendFileEvent;
		// 当发生错误时
		public event EventHandler<MessageEventArgs> OnMessagedEvent;

		// 私有字段


		// 初始化重连时间
		int is_reconnecttime = 0;

		// 重连进程
		Thread t_reconnect;

		// 客户端Socket
		Socket clientSocket;
		// 异步回调
		AsyncCallback pfnCallBack;

		// 初始化

		// 终结点
		readonly IPEndPoint endPoint;

		// 接收的数据
		readonly byte[] receiveBytes;
		// 端口
		readonly int port;
		// 地址
		readonly string address;
		// 主机
		readonly string remoteHost;

		// 设置 重新连接 标识符
		bool is_reconnection = false;
		// 重新连接时间
		int reconnect_time = 0;

		// 构造

		public SimpleClient(string ipAddr, int port)
		{
			// 初始化终结点
			this.endPoint = new IPEndPoint(IPAddress.Parse(ipAddr), port);

			// 逐位赋值
			this.port = port;
			// The address must be an IPv4 literal: IPAddress.Parse rejects host names, and the
			// socket is created as InterNetwork.
			this.address = ipAddr;

			// 初始化接收的数据
			receiveBytes = new byte[1024 * 2];//2kb(必须与服务端buffer一样大)
		}

		// 连接
		public bool Connect()
		{
			// 判断如果是重新连接
			if (is_reconnection)
			{
				// 如果为空 (or ended: a thread is started only once)
				if (t_reconnect == null || !t_reconnect.IsAlive)
					// 开启重新连接
					t_reconnect = new Thread(Reconnect);
			}
			else
				// 如果不为空
				if (t_reconnect != null)
				// 停止重新连接
				t_reconnect.Abort();

			// 实例化clientSocket (the previous one is released)
			clientSocket?.Close();
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			// BeginConnect only starts the connect: the wait below takes its outcome, and
			// OnConnected raises the success event once the connect has completed.
			IAsyncResult connecting;
			try
			{
				// 异步连接
				connecting = clientSocket.BeginConnect(this.endPoint, new AsyncCallback(OnConnected), clientSocket);
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "Connect"));
				// Returning false here lets Reconnect wait 5 seconds before the next attempt.
				return false;
			}

			// 等待连接结束
			connecting.AsyncWaitHandle.WaitOne();
			if (!clientSocket.Connected)
				return false;
			// 判断是否为重新连接 (called from the running reconnect thread, it is not started
			// again)
			if (is_reconnection && t_reconnect.ThreadState == ThreadState.Unstarted)
				// 开启重新连接
				this.t_reconnect.Start();

			return true;
		}

		// 重新连接
		public void Reconnect()
		{
			// Sleeps ReConnectionTime seconds per round, for example 3 gives 3000 ms. It leaves
			// only once Connected is true or Connect returns true.
			while (true)
			{
				// 暂停线程
				Thread.Sleep(ReConnectionTime * 1000);

				// 如果已经连接，则退出
				if (Connected)
					return;

				// 重新连接
				try
				{
					// 连接
					if (!Connect())
						Thread.Sleep(5000);
					else
						break;
				}
				catch (Exception)
				{
					// Failed attempts add 5 seconds on top of the regular wait.
					Thread.Sleep(5000);
				}
			}
		}

		// 连接已断开
		private void ReceiveTimeOut()
		{
		}

		// 断开连接
		public bool Disconnect()
		{
			// Only the receive side is shut down before Close; Close releases the socket either
			// way.
			try
			{
				// 断开连接
				clientSocket.Shutdown(SocketShutdown.Receive);
				// 释放资源
				clientSocket.Close();
			}
			catch (Exception ex)
			{
				// 抛出异常 (a socket that is not connected is still released)
				clientSocket?.Close();
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "Disconnect Exception"));
				return false;
			}

			// 抛出断开连接成功事件
			this.OnDisconnectEvent?.Invoke(this, new SocketMessagedEventArgs("Disconnect Successfully!", "Disconnect"));
			return true;
		}

		// 已连接
		private void OnConnected(IAsyncResult asyn)
		{
			// Runs on a thread-pool thread, so handlers of OnConnectEvent are not called on the
			// caller's thread.
			try
			{
				// 结束异步连接 (a failed connect throws here and is reported as a message)
				clientSocket.EndConnect(asyn);

				// 抛出已连接成功事件
				this.OnConnectEvent?.Invoke(this, new SocketMessagedEventArgs("Connect success!", "OnConnected"));
				
				// 开启接收数据的异步连接
				clientSocket.BeginReceive(receiveBytes, 0, receiveBytes.Length, SocketFlags.None, new AsyncCallback(OnReceived), clientSocket);
			}
			catch (Exception asyncException)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(asyncException.Message, "OnConnected Exception"));
			}
		}

		// 收到数据
		private void OnReceived(IAsyncResult asyn)
		{
			// The same 2048-byte buffer is reused for every receive, so data is copied out before
			// the next BeginReceive.
			try
			{
				// 获取接收到的数据的长度
				int receiveCount = clientSocket.EndReceive(asyn);

				// A count of 0 means the peer closed: the disconnect is raised once and receiving
				// stops.
				if (receiveCount == 0)
				{
					this.OnDisconnectEvent?.Invoke(this, new SocketMessagedEventArgs("Disconnected by the remote host!", "OnReceived"));
					return;
				}

				// 获取接收到的数据
				byte[] data = new byte[receiveCount];
				Buffer.BlockCopy(receiveBytes, 0, data, 0, data.Length);

				// 抛出收到数据事件
				this.OnReceivedEvent?.Invoke(this, new SocketReceivedEventArgs(data, "Received"));

				// 清除缓存数据
				for (int i = 0; i < receiveCount; i++)
					receiveBytes[i] = byte.MinValue;
				
				// 开启接收数据的异步连接
				clientSocket.BeginReceive(receiveBytes, 0, receiveBytes.Length, SocketFlags.None, new AsyncCallback(OnReceived), clientSocket);
			}
			catch (Exception asyncException)
			{
				// 抛出异常
				this.OnMessagedEvent?.Invoke(this, new MessageEventArgs(asyncException.Message, "OnReceived"));
			}
		}

		// 发送数据
		public bool SendData(byte[] data)
		{
			// Checks only the cached Connected flag, which can still be true after the peer has
			// gone.
			if (clientSocket == null || clientSocket.Connected == false)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs("Client connection is terminated!", "Error"));
				// 断开连接
				return false;
			}
			// The event is raised once the send has been queued, before OnDataSent confirms it.
			try
			{
				// 发送字节数组
				clientSocket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(OnDataSent), clientSocket);

				// 抛出数据发送成功事件
				OnSendDataEvent?.Invoke(this, new SocketMessagedEventArgs(data, "SendData"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendData"));
				return false;
			}

			return true;
		}

		// 发送文本
		public bool SendText(string text)
		{
			if (clientSocket == null || clientSocket.Connected == false)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs("Client connection is terminated!", "SendText"));
				// 断开连接
				return false;
			}
			// The text is encoded twice, once for the bytes and once for the count; both give the
			// same length.
			try
			{
				// 发送字符串
				clientSocket.BeginSend(System.Text.Encoding.UTF8.GetBytes(text), 0, System.Text.Encoding.UTF8.GetByteCount(text), SocketFlags.None, new AsyncCallback(OnDataSent), clientSocket);
				// 抛出数据发送成功事件
				OnSendTextEvent?.Invoke(this, new SocketMessagedEventArgs(text, "SendText"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendText"));
				return false;
			}

			return true;
		}

		// 发送文件
		public bool SendFile(string fileName)
		{
			// A single Read may return fewer bytes than the file length; the rest of the array
			// then stays zero.
			try
			{
				// 打开文件连接
				FileStream sr = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				
				// 读取文件中的内容
				byte[] data = new byte[sr.Length];
				sr.Read(data, 0, data.Length);
				// 冲洗缓存区
				sr.Flush();

				// 关闭文件
				sr.Close();

				// 发送数据 (a failed send is reported by SendData and gives false)
				if (!SendData(data))
					return false;

				// 抛出发送文件成功事件
				OnSendFileEvent?.Invoke(this, new SocketMessagedEventArgs(data, "SendFile"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendFile"));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sends preString, the file bytes and posString as one block, the text in
		/// Encoding.Default.
		/// </summary>
		public bool SendFile(string fileName, string preString, string posString)
		{
			try
			{
				// 打开文件连接
				FileStream sr = new FileStream(fileName, FileMode.Open, FileAccess.Read);

				// 读取文件中的内容
				byte[] vs = new byte[sr.Length];
				sr.Read(vs, 0, vs.Length);
				// 冲洗缓存区
				sr.Flush();

				// 关闭文件
				sr.Close();

				// 填装数据
				byte[] pre = System.Text.Encoding.Default.GetBytes(preString);
				byte[] pos = System.Text.Encoding.Default.GetBytes(posString);
				byte[] data = new byte[pre.Length + vs.Length + pos.Length];
				Buffer.BlockCopy(pre, 0, data, 0, pre.Length);
				Buffer.BlockCopy(vs, 0, data, pre.Length, vs.Length);
				Buffer.BlockCopy(pos, 0, data, pre.Length + vs.Length, pos.Length);

				// 发送数据 (a failed send is reported by SendData and gives false)
				if (!SendData(data))
					return false;

				// 抛出发送文件成功事件
				OnSendFileEvent?.Invoke(this, new SocketMessagedEventArgs(vs, "SendFile"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendFile"));
				return false;
			}

			return true;
		}

		// 发送完毕
		private void OnDataSent(IAsyncResult asyn)
		{
			try
			{
				// 结束挂起的异步发送, 并返回发送的字节数
				clientSocket.EndSend(asyn);
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "OnDataSent"));
			}
		}

		// 获取端口
		public int Port
		{
			get { return endPoint.Port; }
		}

		// 获取地址
		public string Address
		{
			get { return endPoint.Address.ToString(); }
		}

		// 获取主机
		public string RemoteHost
		{
			get { return clientSocket.RemoteEndPoint.ToString(); }
		}

		// 获取连接状态
		public bool Connected
		{
			// Poll for read returns true when data is waiting or the peer has closed, so pending
			// data also makes this false. The timeout is 1000 microseconds.
			get { return clientSocket == null || clientSocket.Poll(1000, SelectMode.SelectRead) ? false : clientSocket.Connected; }
		}

		// 获取或设置重新连接
		public bool IsReconnection
		{
			get { return is_reconnection; }
			set { is_reconnection = value; }
		}

		// 获取或设置重新连接时间
		public int ReConnectionTime
		{
			get { return reconnect_time; }
			set { reconnect_time = value; }
		}
	}
	#endregion
}
