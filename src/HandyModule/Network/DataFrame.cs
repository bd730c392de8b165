using System;
using System.Text;

namespace HandyModule.Network
{
    public class DataFrame
    {
        #region 变量属性

        private readonly DataFrameHeader DataHeader;
        private readonly byte[] DataContent;
        private readonly byte[] DataVerify;
        private readonly byte[] DataBuffer;

        #endregion 变量属性

        #region 构造函数

        /// <summary>
        /// Reads a frame: header, content, then the check byte of the content. A buffer that
        /// doesn't hold a whole frame, or whose check byte disagrees, gives a frame without content.
        /// </summary>
        public DataFrame(byte[] buffer)
        {
            DataBuffer = buffer;
            DataHeader = DataFrameHeader.Parse(buffer);
            if (DataHeader == null || DataHeader.ContentLength < 0 || buffer.Length - DataFrameHeader.Size - 1 < DataHeader.ContentLength)
            {
                return;
            }
            byte[] content = new byte[DataHeader.ContentLength];
            Buffer.BlockCopy(buffer, DataFrameHeader.Size, content, 0, content.Length);
            DataVerify = new byte[] { buffer[DataFrameHeader.Size + content.Length] };
            if (DataVerify[0] == Verify(content))
            {
                DataContent = content;
            }
        }

        /// <summary>
        /// Builds a frame of a text, sent as UTF-8.
        /// </summary>
        public DataFrame(string content)
        {
            DataContent = Encoding.UTF8.GetBytes(content);
            DataHeader = new DataFrameHeader(DataContent.Length);
            DataVerify = new byte[] { Verify(DataContent) };
            DataBuffer = Connect(Connect(DataHeader.GetBytes(), DataContent), DataVerify);
        }

        #endregion 构造函数

        #region 方法

        public byte[] GetBytes()
        {
            return DataBuffer;
        }

        /// <summary>
        /// Byte[] 转 string; null when the frame holds no valid content.
        /// </summary>
        public string Text
        {
            get
            {
                return DataContent == null ? null : Encoding.UTF8.GetString(DataContent);
            }
        }

        /// <summary>
        /// 校验: the XOR of the content bytes.
        /// </summary>
        private static byte Verify(byte[] content)
        {
            byte result = 0;
            foreach (byte b in content)
            {
                result ^= b;
            }
            return result;
        }

        #region private byte[] Connect(byte[] first, byte[] second)

        /// <summary>
        /// Byte[] 连接
        /// </summary>
        private byte[] Connect(byte[] first, byte[] second)
        {
            // A null part counts as empty, so the result is never null; a 3-byte first and null
            // second give a 3-byte copy.
            first = first ?? new byte[0];
            second = second ?? new byte[0];
            // Result length is the sum of both parts; 3 and 5 bytes give 8, with the second part
            // starting at offset 3.
            byte[] result = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return result;
        }

        #endregion private byte[] Connect(byte[] first, byte[] second)

        #endregion 方法
    }
}
