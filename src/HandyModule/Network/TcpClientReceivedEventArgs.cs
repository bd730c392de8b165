/*
 * Event arguments that carry a byte array, given at construction and readable or replaceable
 * through Data.
 */
using System;

namespace HandyModule.Network
{
    public class TcpClientReceivedEventArgs : EventArgs
    {
        #region 变量属性

        private byte[] data;

        #endregion 变量属性

        #region 构造函数

        public TcpClientReceivedEventArgs(byte[] data)
        {
            this.data = data;
        }

        #endregion 构造函数

        #region  set; get;

        /// <summary>
        /// Returns and stores the array reference itself, never a copy.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion set; get;
    }
}
