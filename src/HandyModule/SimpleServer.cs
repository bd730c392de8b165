using System;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.IO;
using System.Text;

namespace HandyModule
{
	#region SimpleServer

	/// <summary>
	/// TCP server on all IPv4 interfaces. Clients are addressed by their index in clientArrayList,
	/// and indexes shift when one is removed.
	/// </summary>
	public class SimpleServer
	{
		// 创建事件

		// 当连接成功时
		public event EventHandler<SocketMessagedEventArgs> OnConnectEvent;
		// 当连接断开时
		public event EventHandler<SocketMessagedEventArgs> OnDisconnectEvent;
		// 当收到数据时
		public event EventHandler<SocketReceivedEventArgs> OnReceivedEvent;
		// 当发送文字时
		public event EventHandler<SocketMessagedEventArgs> OnSendTextEvent;
		// 当发送数据时
		public event EventHandler<SocketMessagedEventArgs> OnSendDataEvent;
		// 当发送文件时
		public event EventHandler<SocketMessagedEventArgs> OnSendFileEvent;
		// 当发生错误时
		public event EventHandler<MessageEventArgs> OnMessagedEvent;
		// 当激活端口时
		public event EventHandler<SocketMessagedEventArgs> OnListenEvent;

		// 私有字段


		// 客户端链接数 (synchronized: the callbacks change it while the public methods read it)
		readonly ArrayList clientArrayList = ArrayList.Synchronized(new ArrayList());
		// 异步回调
		AsyncCallback pfnCallBack;
		// 工作Socket
		readonly Socket serverSocket;

		// 初始化

		// 终结点
		readonly IPEndPoint endPoint;

		// 端口
		readonly int port;

		// 监听状态
		bool listening = false;

		// 构造

		public SimpleServer(int port)
		{
			// 初始化终结点
			this.endPoint = new IPEndPoint(IPAddress.Any, port);

			// 逐位赋值
			this.port = port;

			// 实例化工作Socket
			serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		}

		// 获取端口监听状态
		public bool Listening
		{
			get { return listening; }
		}

		// 获取端口
		public int Port
		{
			get { return endPoint.Port; }
		}

		// 获取客户端中数据的长度
		public int ActiveConnections
		{
			get { return clientArrayList.Count; }
		}

		// 激活端口
		public bool Active()
		{
			// 移除客户端数据
			clientArrayList.Clear();

			// 初始Socket
			try
			{
				serverSocket.Bind(this.endPoint);
				// Backlog of 100 pending connections. Bind fails if Active is called a second time
				// on the same socket.
				serverSocket.Listen(100);

				// 抛出激活端口事件
				OnListenEvent?.Invoke(serverSocket, new SocketMessagedEventArgs(endPoint, "Active"));

				// 开启异步监听
				serverSocket.BeginAccept(new AsyncCallback(OnClientConnect), serverSocket);
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "Active"));
				return false;
			}

			return listening = true;
		}

		// 已连接
		private void OnClientConnect(IAsyncResult async)
		{
			Socket clientSocket = null;
			try
			{
				// 接受异步连接
				clientSocket = ((Socket)async.AsyncState).EndAccept(async);

				// 开启服务端异步接收 (first, so a client that fails below does not stop the accepting)
				serverSocket.BeginAccept(new AsyncCallback(OnClientConnect), serverSocket);

				// The loops over all clients take a copy of the list, so an Add here does not
				// disturb them.
				clientArrayList.Add(clientSocket);

				// Only the connect event is guarded here, so a handler exception does not stop the
				// accept loop.
				try
				{
					// 抛出已连接事件
					OnConnectEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, "OnClientConnect"));
				}
				catch (Exception ex)
				{
					// 抛出异常
					OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "OnClientConnect Exception"));
				}

				// 开启客户端异步接收
				ReceiveState cS = new ReceiveState(clientSocket);
				// Each client gets its own ReceiveState, so their buffers never overlap.
				clientSocket.BeginReceive(cS.buffer, 0, cS.buffer.Length, SocketFlags.None, new AsyncCallback(OnDataReceived), cS);
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "OnClientConnect Exception"));
				// A client that failed while it was set up (one that reset at once, whose end
				// point can no longer be read) is dropped as at a disconnect.
				if (clientSocket != null)
				{
					clientSocket.Close();
					clientArrayList.Remove(clientSocket);
					OnDisconnectEvent?.Invoke(this, new SocketMessagedEventArgs((EndPoint)null, "OnClientConnect"));
				}
			}
		}

		// 已断开
		private void OnClientDisconnected(Socket clientSocket)
		{
			// The end point is read before the socket is closed.
			EndPoint remoteEndPoint = clientSocket.RemoteEndPoint;
			try
			{
				// 关闭连接
				clientSocket.Close();
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "OnClientDisconnected Exception"));
			}

			// 移除客户端连接
			clientArrayList.Remove(clientSocket);

			//抛出已断开事件
			OnDisconnectEvent?.Invoke(this, new SocketMessagedEventArgs(remoteEndPoint, "OnClientDisconnected"));
		}

		// 收到数据
		private void OnDataReceived(IAsyncResult asyn)
		{
			// cS is taken before the try so the catch can report which client disconnected.
			ReceiveState cS = asyn.AsyncState as ReceiveState;
			try
			{
				int iRx = cS.socket.EndReceive(asyn);

				// A zero-byte read means the peer closed: the client is disconnected and receiving
				// stops.
				if (iRx == 0)
				{
					OnClientDisconnected(cS.socket);
					return;
				}

				// 收到数据
				byte[] data = new byte[iRx];
				Buffer.BlockCopy(cS.buffer, 0, data, 0, data.Length);

				OnReceivedEvent?.Invoke(this, new SocketReceivedEventArgs(cS.socket.RemoteEndPoint, data, "OnDataReceived"));

				// 恢复数据
				for (int i = 0; i < iRx; i++)
					cS.buffer[i] = Byte.MinValue;

				// 开启客户端异步接收
				cS.socket.BeginReceive(cS.buffer, 0, cS.buffer.Length, SocketFlags.None, new AsyncCallback(OnDataReceived), cS);
			}
			catch (Exception ex)
			{
				// A client whose link failed is dropped as at a normal disconnect; one closed here
				// (CloseConnection, DeActive) is removed by its closer.
				if (!(ex is ObjectDisposedException))
				{
					cS.socket.Close();
					clientArrayList.Remove(cS.socket);
				}
				// 抛出断开连接事件 (the socket may be closed already, so its end point is the one
				// kept at connect)
				OnDisconnectEvent?.Invoke(this, new SocketMessagedEventArgs(cS.endPoint, "OnDataReceived"));
			}
		}

		// 发送文字
		public bool SendText(string text)
		{
			// 设置文字转换为数据
			Byte[] byteDataLine = Encoding.UTF8.GetBytes(text.ToCharArray());
			bool sent = true;

			try
			{
				// Send blocks until each client has taken the bytes, so a slow client delays the
				// ones after it; a client whose send fails is reported and the others still get
				// the text.
				foreach (Socket clientSocket in clientArrayList.ToArray())
				{
					if (clientSocket != null && clientSocket.Connected)
					{
						try
						{
							// 发送文字数据
							clientSocket.Send(byteDataLine);
						}
						catch (Exception ex)
						{
							OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendTextToAll"));
							sent = false;
						}
					}
				}

				// 抛出发送成功事件
				foreach (Socket clientSocket in clientArrayList.ToArray())
				{
					// The second loop raises one event per client that is still connected.
					if (clientSocket != null && clientSocket.Connected)
					{
						OnSendTextEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, text, "SendTextToAll"));
					}
				}
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendTextToAll"));
				return false;
			}

			return sent;
		}

		// 发送文字
		public bool SendText(string text, int socketIndex = 0)
		{
			// 设置文字转换为数据
			Byte[] byteDataLine = Encoding.UTF8.GetBytes(text.ToCharArray());

			// An index out of range throws here, outside the try, to the caller.
			Socket clientSocket = (Socket)clientArrayList[socketIndex];
			try
			{
				if (clientSocket != null && clientSocket.Connected)
				{
					// 发送文字数据
					clientSocket.Send(byteDataLine);

					// 抛出发送成功事件
					OnSendTextEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, text, "SendText"));
				}
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendText"));
				return false;
			}

			return true;
		}

		// 发送数据
		public bool SendData(byte[] data, int socketIndex = 0)
		{
			// Removing a dead client shifts the index of every client after it.
			Socket clientSocket = (Socket) clientArrayList[socketIndex];
			if (clientSocket.Connected == false)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(clientSocket.RemoteEndPoint + " connection is terminated!", "Error"));
				// 移除客户端连接
				clientSocket.Close();
				clientArrayList.RemoveAt(socketIndex);
				// 此连接断开
				return false;
			}
			try
			{
				// 发送数据
				clientSocket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(DataSent), clientSocket);

				// 抛出成功异常
				OnSendDataEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, data, "SendData"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendData"));
				return false;
			}

			return true;
		}

		// 发送文件
		public bool SendFile(string fileName, int socketIndex = 0)
		{
			// A failed send is reported by SendData and gives false, with no file event.
			Socket clientSocket = (Socket)clientArrayList[socketIndex];
			try
			{
				// 打开文件流
				FileStream sr = new FileStream(fileName, FileMode.Open, FileAccess.Read);

				// 读取数据
				byte[] data = new byte[sr.Length];
				sr.Read(data, 0, data.Length);
				// 冲洗缓存区
				sr.Flush();

				// 关闭文件流
				sr.Close();

				// 调用函数
				if (!SendData(data, socketIndex))
					return false;
			
				// 抛出发送文件成功异常
				OnSendFileEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, data, "SendFile"));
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
		public bool SendFile(string fileName, string preString, string posString, int socketIndex = 0)
		{
			Socket clientSocket = (Socket)clientArrayList[socketIndex];
			try
			{
				// 打开文件流
				FileStream sr = new FileStream(fileName, FileMode.Open, FileAccess.Read);

				// 读取数据
				byte[] vs = new byte[sr.Length];
				sr.Read(vs, 0, vs.Length);
				// 冲洗缓存区
				sr.Flush();

				// 关闭文件流
				sr.Close();

				// 填装数据
				byte[] pre = System.Text.Encoding.Default.GetBytes(preString);
				byte[] pos = System.Text.Encoding.Default.GetBytes(posString);
				byte[] data = new byte[pre.Length + vs.Length + pos.Length];
				Buffer.BlockCopy(pre, 0, data, 0, pre.Length);
				Buffer.BlockCopy(vs, 0, data, pre.Length, vs.Length);
				Buffer.BlockCopy(pos, 0, data, pre.Length + vs.Length, pos.Length);

				// 调用函数
				if (!SendData(data, socketIndex))
					return false;

				// 抛出发送文件成功异常
				OnSendFileEvent?.Invoke(this, new SocketMessagedEventArgs(clientSocket.RemoteEndPoint, vs, "SendFile"));
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "SendFile"));
				return false;
			}

			return true;
		}

		// 已发送
		private void DataSent(IAsyncResult asyn)
		{
			try
			{
				// 结束挂起的异步发送, 并返回发送的字节数
				((Socket)asyn.AsyncState).EndSend(asyn);
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "DataSent"));
			}
		}

		// 停止监听端口
		public bool DeActive()
		{
			try
			{
				// 关闭客户端连接
				foreach (Socket clientSocket in clientArrayList.ToArray())
				{
					// A socket that is listening is not connected, so the Shutdown and Close
					// branch is skipped for a listening socket; Dispose below releases it.
					if (clientSocket != null)
					{
						// 关闭连接
						clientSocket.Close();
					}
				}

				// 关闭服务器连接
				if (serverSocket.Connected)
				{
					serverSocket.Shutdown(SocketShutdown.Both);
					serverSocket.Close();
				}
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, clientArrayList.Count.ToString(), "DeActive"));
				return false;
			}

			//移除客户端连接
			clientArrayList.Clear();

			// 销毁资源
			serverSocket.Dispose();
			// After Dispose, the server cannot be reactivated; a new SimpleServer is needed.
			return listening = false;
		}

		// 关闭此客户端连接
		public bool CloseConnection(int socketIndex)
		{
			Socket clientSocket = (Socket)clientArrayList[socketIndex];

			try
			{
				// 关闭连接 (also a socket whose peer has already closed)
				clientSocket.Close();
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "CloseConnection"));
				return false;
			}

			// 移除客户端连接
			clientArrayList.RemoveAt(socketIndex);
			return true;
		}

		// 获取连接客户端的状态
		public bool Connected(int socketIndex)
		{
			try
			{
				// An invalid index is reported through OnMessagedEvent and gives false.
				return ((Socket)clientArrayList[socketIndex]).Connected;
			}
			catch (Exception ex)
			{
				// 抛出异常
				OnMessagedEvent?.Invoke(this, new MessageEventArgs(ex.Message, "Connected"));
				return false;
			}
		}

		public string RemoteAddress(int socketIndex)
		{
			// Throws for an index out of range or for a socket that has been closed.
			return ((IPEndPoint)((Socket)clientArrayList[socketIndex]).RemoteEndPoint).Address.ToString();
		}

		public string RemoteHost(int socketIndex)
		{
			return ((Socket)clientArrayList[socketIndex]).RemoteEndPoint.ToString();
		}

		public int IndexOf(Socket socket)
		{
			return clientArrayList.IndexOf(socket);
		}

		// 保存客户端连接信息的内部类
		private class ReceiveState
		{
			/// <summary>
			/// Holds one client's socket, its end point and its 2048-byte receive buffer.
			/// </summary>
			public Socket socket;
			public EndPoint endPoint;
			public byte[] buffer;

			public ReceiveState(Socket clientSocket)
			{
				socket = clientSocket;
				endPoint = clientSocket.RemoteEndPoint;

				//用于接收网络流信息
				buffer = new byte[1024 * 2];//2kb
			}
		}
	}
	#endregion

}
