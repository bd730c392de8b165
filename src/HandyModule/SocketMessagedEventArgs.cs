using System;
using System.Net;

namespace HandyModule
{
    /// <summary>
    /// Arguments of the connect, disconnect, listen and send events of SimpleServer and
    /// SimpleClient: the remote end point when known, the text or bytes concerned, and the name of
    /// the step that raised it.
    /// </summary>
    public class SocketMessagedEventArgs : EventArgs
    {
        // 终结点
        public EndPoint EndPoint { get; }
        // 文字
        public string Text { get; }
        // 数据
        public byte[] Data { get; }
        // 类型
        public string Type { get; }

        public SocketMessagedEventArgs(string text, string type) : this(null, text, type) { }

        public SocketMessagedEventArgs(byte[] data, string type) : this(null, data, type) { }

        public SocketMessagedEventArgs(EndPoint endPoint, string type)
        {
            EndPoint = endPoint;
            Type = type;
        }

        public SocketMessagedEventArgs(EndPoint endPoint, string text, string type) : this(endPoint, type)
        {
            Text = text;
        }

        public SocketMessagedEventArgs(EndPoint endPoint, byte[] data, string type) : this(endPoint, type)
        {
            Data = data;
        }
    }
}
