using System;
using System.Net;

namespace HandyModule
{
    /// <summary>
    /// Arguments of OnReceivedEvent: the bytes received, from which end point when known.
    /// </summary>
    public class SocketReceivedEventArgs : EventArgs
    {
        // 终结点
        public EndPoint EndPoint { get; }
        // 数据
        public byte[] Data { get; }
        // 类型
        public string Type { get; }

        public SocketReceivedEventArgs(byte[] data, string type) : this(null, data, type) { }

        public SocketReceivedEventArgs(EndPoint endPoint, byte[] data, string type)
        {
            EndPoint = endPoint;
            Data = data;
            Type = type;
        }
    }
}
