/*
 * Holds per-connection byte buffers and received text as public fields, plus a private scratch
 * array that only code in the same assembly can read or replace.
 */
namespace HandyModule.Network
{
    public class BufferInfo
    {
        #region 变量属性

        /// <summary>
        /// 断帧处理暂存区
        /// </summary>
        private byte[] tempBuffer;

        /// <summary>
        /// 接收区
        /// </summary>
        public byte[] ReceivedBuffer;

        /// <summary>
        /// 发送区
        /// </summary>
        public byte[] SendBuffer;

        /// <summary>
        /// 接收内容转字符
        /// </summary>
        public string RecevidMsg;

        #endregion 变量属性

        #region 方法

        internal byte[] GetRawBuffer()
        {
            return tempBuffer;
        }

        /// <summary>
        /// Stores the given reference as is, without copying; passing null clears it.
        /// </summary>
        internal void SetRawBuffer(byte[] buffer)
        {
            tempBuffer = buffer;
        }

        #endregion 方法
    }
}
