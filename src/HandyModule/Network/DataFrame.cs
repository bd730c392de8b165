using System;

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

        public DataFrame(byte[] buffer)
        {

        }

        public DataFrame(string content)
        {

        }

        #endregion 构造函数

        #region 方法

        public byte[] GetBytes()
        {
            return null;
        }

        /// <summary>
        /// Byte[] 转 string
        /// </summary>
        public string Text
        {
            get
            {
                return null;
            }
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
