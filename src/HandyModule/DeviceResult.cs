/*
 * Records one command sent by DeviceClient.SendMethod. The constructor keeps the symbol and the
 * sent bytes, and Complete later fills in the outcome, the reply bytes and a message.
 */
namespace HandyModule
{
    public class DeviceResult
    {
        /// <summary>
        /// Stays false until Complete is called.
        /// </summary>
        public bool Result { get; set; }
        public string Symbol { get; set; }
        public byte[] SendByte { get; set; }
        public byte[] ReadByte { get; set; }
        public string Message { get; set; }

        public DeviceResult(string symbol, byte[] sendByte)
        {
            Symbol = symbol;
            SendByte = sendByte;
        }
        /// <summary>
        /// 傳送結果
        /// </summary>
        /// <param name="result">回傳結果</param>
        /// <param name="readByte">回傳資料</param>
        /// <param name="message">訊息</param>
        public void Complete(bool result, byte[] readByte, string message = "")
        {
            Result = result;
            ReadByte = readByte;
            Message = message;
        }
    }
}
