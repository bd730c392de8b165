using System;

namespace HandyModule.Network
{
    /// <summary>
    /// 帧头: a start mark, then the content length as four bytes, low byte first.
    /// </summary>
    public class DataFrameHeader
    {
        #region 变量属性

        /// <summary>
        /// 起始标志
        /// </summary>
        public const byte StartMark = 0x7E;

        /// <summary>
        /// 帧头长度
        /// </summary>
        public const int Size = 5;

        /// <summary>
        /// 内容长度
        /// </summary>
        public int ContentLength { get; }

        #endregion 变量属性

        #region 构造函数

        public DataFrameHeader(int contentLength)
        {
            ContentLength = contentLength;
        }

        #endregion 构造函数

        #region 方法

        /// <summary>
        /// Reads the header at the start of a buffer; null when the buffer doesn't start with one.
        /// </summary>
        public static DataFrameHeader Parse(byte[] buffer)
        {
            if (buffer == null || buffer.Length < Size || buffer[0] != StartMark)
            {
                return null;
            }
            return new DataFrameHeader(BitConverter.ToInt32(buffer, 1));
        }

        public byte[] GetBytes()
        {
            byte[] result = new byte[Size];
            result[0] = StartMark;
            Buffer.BlockCopy(BitConverter.GetBytes(ContentLength), 0, result, 1, 4);
            return result;
        }

        #endregion 方法
    }
}
