using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace HandyModule
{
    public partial class DeviceClient
    {
        #region 接收與回傳
        //最後回傳資料
        private byte[] command_Reply;

        //收到資料
        private void OnDataReceived(byte[] data)
        {
            OnReceiveEvent?.Invoke(this, new ReceiveEventArgs<byte[]>(data));

            // A reply ends the wait of SendMethod, which takes it even when it came before the
            // wait began; null (end of a serial read) is no reply.
            if (data == null)
            {
                return;
            }
            command_Reply = data;
            command_Timeout.Set();
        }

        //檢查CRC驗證碼
        private bool CheckCRC(byte[] data)
        {
            // The last byte is the check byte of the bytes before it.
            if (data == null || data.Length < 2)
            {
                return false;
            }
            return CalculateCRC(data.Take(data.Length - 1).ToArray()) == data[data.Length - 1];
        }

        //發送文字指令
        private bool CommandSendResult(string command)
        {
            // A text message is the head, the command and the tail.
            byte[] message = TXT_HEAD.Concat(Encoding.Default.GetBytes(command)).Concat(TXT_END).ToArray();
            try
            {
                switch (s_Type)
                {
                    case ConnectType.RS232:
                        SerialPort.Write(message, 0, message.Length);
                        return true;
                    case ConnectType.TCPIP:
                        return g_Socket.Send(message) == message.Length;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                OnMessagedEvent?.Invoke(null, new MessageEventArgs() { Result = false, Message = $"{command}傳送失敗:{ex.Message}" });
                return false;
            }
        }
        #endregion
    }
}
