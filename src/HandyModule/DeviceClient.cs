/*
 * Talks to one device over either a serial port or a TCP socket, chosen when a connection is
 * opened. OpenConnect records the connection type, opens the port or socket and starts receiving.
 * Serial data arrives through the DataReceived handler and socket data through a chain of
 * BeginReceive callbacks, and both hand their bytes to OnDataReceived. SendMethod checks a command
 * and writes it over the open link. For some command IDs it then waits on command_Timeout for up
 * to ExecuteTimeout milliseconds and records the reply in a DeviceResult. CloseConnect closes
 * whichever link s_Type names, so it belongs after an open.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using Timer = System.Threading.Timer;
using System.Net;
using System.Net.NetworkInformation;

namespace HandyModule
{
    public partial class DeviceClient
    {
        public event EventHandler<ReceiveEventArgs<byte[]>> OnReceiveEvent;
        /// <summary>
        /// Raised for ping failures, failed socket sends and reply timeouts; each invocation here
        /// passes null as the sender.
        /// </summary>
        public event EventHandler<MessageEventArgs> OnMessagedEvent;

        #region CommandFormat
        //JOB 開啟/關閉
        public bool JobEnable { get; set; }
        //封包是否要驗證碼
        public bool CRCEnable { get; set; }
        //是否傳送指令
        public bool SendEnable { get; set; }
        //是否取得讀取資料
        public bool ReadEnable { get; set; }
        #endregion

        #region Server接收訊息
        private readonly Byte[] ESC = new byte[] { 0x1B };
        private readonly Byte[] LF = new byte[] { 0x0A };
        private int _LFcount = 0;
        /// <summary>
        /// Selects how SendMethod handles a reply: some IDs return right after writing, some wait
        /// for a reply, and any other value waits for none.
        /// </summary>
        private byte SendCommandID = 0x00;
        #endregion

        #region Socket
        /// <summary>
        /// Decides which link SendMethod and CloseConnect use. It stays RS232 until
        /// OpenConnect(ConnectArgs) sets it, and the direct serial and socket overloads leave it
        /// unchanged.
        /// </summary>
        private ConnectType s_Type = ConnectType.RS232;
        //紀錄上次Heartbeat血顯示
        private bool s_Connected = false;
        private Socket g_Socket;
        private SerialPort SerialPort;
        //判斷啟動
        private bool s_Running = false;
        //Socket Thread
        private Thread s_SocketThread;
        //等待命令回傳
        private DeviceResult command_Result;
        //命令等待逾時
        private ManualResetEvent command_Timeout = new ManualResetEvent(false);
        //執行命令逾時時間(10000ms=10s)
        public int ExecuteTimeout { get; set; }
        //訊息頭
        private readonly Byte[] TXT_HEAD = new byte[] { 0x1B, 0x54, 0x58, 0x54, 0x01 };
        //訊息尾
        private readonly Byte[] TXT_END = new byte[] { 0x04 };
        #endregion

        //連線狀態
        public bool Connected => s_Connected;
        //執行狀態
        public bool Running => s_Running;

        /// <summary>
        /// CRC checking starts off, so PrepareCommand passes data through unchecked until CRCEnable
        /// is set. ExecuteTimeout is not set here and so starts at 0.
        /// </summary>
        public DeviceClient(bool jobEnable = false)
        {
            JobEnable = jobEnable;
            CRCEnable = false;
            SendEnable = true;
            ReadEnable = true;
        }

        #region 方法
        //Serial接收訊息-20211110
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] result = null;
            try
            {
                // Reads exactly BytesToRead bytes, the count buffered when the event ran; bytes
                // that arrive later raise the event again.
                result = new byte[SerialPort.BytesToRead];
                SerialPort.Read(result, 0, result.Length);
                OnDataReceived(result);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                OnDataReceived(null);
            }
        }

        //ReceiveCallback
        private void OnReceive(IAsyncResult ar)
        {
            int bytesRead = 0;
            try
            {
                // EndReceive returns how many bytes landed in the StateObject buffer; 0 means the
                // peer closed the connection.
                bytesRead = g_Socket.EndReceive(ar);
                var received = new byte[bytesRead];
                if (bytesRead > 0)
                {
                    // The bytes are copied out before the next BeginReceive reuses the same
                    // buffer, so later data cannot overwrite them.
                    Array.Copy(((StateObject)ar.AsyncState).Buffer, received, bytesRead);
                    // Receiving is re-armed before OnDataReceived runs, so a receive is already
                    // pending while this chunk is handled.
                    g_Socket.BeginReceive(((StateObject)ar.AsyncState).Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(OnReceive), ar.AsyncState);
                    OnDataReceived(received);
                }
                else
                {
                    // On a zero-byte read the empty array is passed on and no new receive is
                    // started, which ends the callback chain.
                    OnDataReceived(received);
                }
                
            }
            catch {
                // Any failure, such as the socket being closed while a receive is pending, is
                // passed on as null.
                OnDataReceived(null);
            }
        }
        //SendCallback
        private void OnSend(IAsyncResult ar)
        {
            try
            {
                // EndSend completes the BeginSend started in SendMethod; a failure is reported
                // only through OnMessagedEvent and does not change SendMethod's result.
                g_Socket.EndSend(ar);
            }
            catch (Exception ex)
            {
                OnMessagedEvent?.Invoke(null, new MessageEventArgs() { Result = false, Message = $"傳送失敗:{ex.Message}" });
            }
        }
        //開啟連線(傳入參數)
        public bool OpenConnect(ConnectArgs args)
        {
            // s_Type is stored first so that SendMethod and CloseConnect later use the same link.
            s_Type = args.Type;

            switch (s_Type)
            {
                case ConnectType.RS232:
                    return OpenConnect(args.ComPort, args.Baudrate);
                case ConnectType.TCPIP:
                    return OpenConnect(args.IPAdress, args.IPPort);
                // Any type other than RS232 and TCPIP, OPOS included, opens nothing and reports
                // success.
                default:
                case ConnectType.OPOS:
                    return true;
            }
        }
        //開啟連線(Serial)
        public bool OpenConnect(int n_ComPort, int n_BaudRate = 115200, int n_Bits = 8)
        {
            bool sts;
            try
            {
                // The port name is COM plus the number, so 3 gives COM3, with no parity and one
                // stop bit.
                SerialPort = new SerialPort("COM" + n_ComPort, n_BaudRate, Parity.None, n_Bits, StopBits.One);
                SerialPort.Open();
                // The handler is attached only after Open succeeds, so a failed open attaches no
                // handler and returns false.
                SerialPort.DataReceived += SerialPort_DataReceived;

                s_Connected = true;
                s_Running = true;

                sts = s_Connected;
            }
            catch (Exception ex)
            {
                sts = false;
            }

            return sts;
        }
        //開啟連線(Socket)
        public bool OpenConnect(string addr, int port = 8050)
        {
            bool sts;

            try
            {
                //先檢查網路
                Ping meping = new Ping();
                // Ping.Send blocks until a reply arrives or it times out; any status other than
                // Success stops the open before a socket is made.
                PingReply pingreply = meping.Send(addr);
                if (pingreply.Status != IPStatus.Success)
                {
                    OnMessagedEvent?.Invoke(null, new MessageEventArgs() { Result = false, Message = $"{addr}網路不通" });
                    return false;
                }

                Guid id = Guid.NewGuid();
                // IPAddress.Parse accepts only a literal IPv4 or IPv6 address; a host name throws
                // and ends in the catch with false.
                IPEndPoint point = new IPEndPoint(IPAddress.Parse(addr), port);

                // The socket family follows the parsed address, so IPv4 and IPv6 addresses both
                // get a matching socket.
                g_Socket = new Socket(point.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                //20220319:測試連不上PLC不修改處
                g_Socket.ReceiveTimeout = 1000;
                // Connect blocks until the connection is made; a refused or unreachable peer
                // throws into the catch.
                g_Socket.Connect(point);
                StateObject state = new StateObject(id);
                // The first receive starts here, and OnReceive keeps re-arming it with the same
                // StateObject.
                g_Socket.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(OnReceive), state);

                s_Connected = true;
                s_Running = true;

                // The result is the socket's own Connected flag.
                sts = g_Socket.Connected;
            }
            catch (Exception ex)
            {
                // A socket that did not connect is released.
                g_Socket?.Close();
                sts = false;
            }

            return sts;
        }

        //關閉連線
        public void CloseConnect()
        {
            // The flags are cleared before anything is closed, so Connected and Running read false
            // even if closing throws.
            s_Connected = false;
            s_Running = false;

            switch (s_Type)
            {
                case ConnectType.RS232:
                    // The guard makes closing before a serial open, or closing twice, do nothing.
                    if (SerialPort != null && SerialPort.IsOpen)
                    {
                        SerialPort.Close();
                    }
                    break;
                case ConnectType.TCPIP:
                    // "Exit" is sent over the still-open socket before it is shut down and released.
                    CommandSendResult("Exit");
                    // Shutdown is tried only on a connected socket. Close runs either way to
                    // release the socket, and ?. covers a socket that was never created.
                    if (g_Socket != null && g_Socket.Connected)
                    {
                        g_Socket.Shutdown(SocketShutdown.Both);
                    }
                    g_Socket?.Close();
                    break;
            }
        }

        //開啟JOB控制
        public bool StartJob()
        {
            // Only the flag changes and nothing is sent to the device; the result is always true.
            JobEnable = true;
            return true;
        }

        //關閉JOB控制
        public bool StopJob()
        {
            JobEnable = false;
            return true;
        }

        //發送訊息-20211111(onlycheck)
        public bool SendMethod(byte[] data)
        {
            //寄送
            bool sts = PrepareCommand(data, SendCommandID.ToString(), CRCEnable, out byte[] sendData, out string message);

            // A command that fails PrepareCommand is neither sent nor waited on, and the method
            // returns false.
            if (sts)
            {
                // A reply may come as soon as the bytes are out, so the wait starts before sending.
                command_Timeout.Reset();
                switch (s_Type)
                {
                    case ConnectType.RS232:
                        try
                        {
                            // The serial write is synchronous, so a failure is caught here and
                            // turns the result false.
                            SerialPort.Write(data, 0, data.Length);
                        }
                        catch (Exception ex)
                        {
                            sts = false;
                        }
                        break;
                    case ConnectType.TCPIP:
                        // BeginSend returns at once, so sts stays true here; a later send failure
                        // surfaces only in OnSend.
                        g_Socket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(OnSend), null);
                        break;
                    default:
                        break;
                }

                //回傳動作
                switch (SendCommandID)
                {
                    //查詢狀態=>直接回傳
                    case 112:
                        // These IDs return right after writing, with no DeviceResult and no wait.
                        return sts;
                    //列印=>不回傳
                    case 88:
                        return sts;
                    //移動切刀=>不回傳
                    case 103:
                        return sts;
                    //啟動JOB
                    case 33:
                        return sts;
                    //列印
                    case 20:
                        // Symbol is the first sent byte as two hex digits, so 0x1B gives 1B.
                        command_Result = new DeviceResult(data[0].ToString("X2"), data);
                        break;
                    //讀取KeyComponent
                    case 30:
                        // Here the first byte is written in decimal, so 0x1B gives 27.
                        command_Result = new DeviceResult(data[0].ToString(), data);
                        break;
                    //讀取EEPROM
                    case 36:
                        command_Result = new DeviceResult(data[0].ToString("X2"), data);
                        break;
                    //取得版本
                    case 50:
                        command_Result = new DeviceResult(data[0].ToString("X2"), data);
                        break;
                    //檢查切刀狀態
                    case 104:
                        command_Result = new DeviceResult(data[0].ToString(), data);
                        break;
                    default:
                        // Any other ID, including the initial 0, expects no reply, so the wait
                        // below is skipped.
                        command_Result = null;
                        break;
                }

                // A command that was not sent waits for no reply.
                if (sts && command_Result != null)
                {
                    // WaitOne returns true if command_Timeout is signalled within ExecuteTimeout
                    // milliseconds; at the default of 0 it only tests the event and does not
                    // block.
                    try
                    {
                        //等待命令結束
                        if (command_Timeout.WaitOne(ExecuteTimeout))
                        {
                            // An empty reply (the peer closed) fails the command.
                            command_Result.Complete(command_Reply.Length > 0, command_Reply, command_Reply.Length > 0 ? "" : "Disconnected");
                            // sts takes that outcome, so the method returns true only for a
                            // non-empty reply that came in time.
                            sts = command_Result.Result;
                        }
                        else
                        {
                            // On timeout the DeviceResult is never completed, and the caller gets
                            // false plus a message naming the ID.
                            sts = false;
                            OnMessagedEvent?.Invoke(null, new MessageEventArgs() { Result = false, Message = $"{SendCommandID}逾時" });
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            // The ID goes back to 0 so the next send does not reuse it unless it is set again.
            SendCommandID = 0x00;

            return sts;
        }
        //發送訊息(string)
        public bool SendMethod(string data)
        {
            // The text becomes bytes through Encoding.Default, so the bytes sent depend on the
            // platform's default encoding.
            return SendMethod(Encoding.Default.GetBytes(data));
        }
        //檢查並準備發送資料
        private bool PrepareCommand(byte[] data, string commandId, bool crcEnable, out byte[] sendData, out string message)
        {
            // sendData refers to the same array as data and is not a copy.
            sendData = data;
            if (crcEnable)
            {
                // CheckCRC decides only when crcEnable is true; a failure sets the message "CRC
                // Fail" and returns false.
                if (!CheckCRC(data))
                {
                    message = "CRC Fail";
                    return false;
                }
            }
            message = "";
            return true;
        }
        #endregion

        #region 回傳值處理
        //解析CRC驗證碼
        private byte CalculateCRC(byte[] data)
        {
            byte result;
            try
            {
                byte b = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    // The sum wraps past 255, e.g. 0xF0 + 0x20 gives 0x10.
                    b = (byte)(b + data[i]);
                }
                // The wrapped sum is folded into 0..127. A sum of 48 stays 48, while 200 gives 127
                // - 200 % 128 = 127 - 72 = 55.
                result = b >= 128 ? (byte)(127 - b % 128) : (byte)(b % 128);
            }
            catch (Exception ex)
            {
                // A null array throws on data.Length, and the result is then 0.
                result = 0;
            }
            return result;
        }

       #endregion
    }
}
