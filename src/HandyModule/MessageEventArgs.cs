using System;

namespace HandyModule
{
    /// <summary>
    /// Arguments of the OnMessagedEvent events: a text or an object (an image for the camera
    /// triggers), with the type, level, detail and exception that the raiser gives.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        //結果
        public bool Result { get; set; }
        //訊息
        public object Message { get; set; }
        //來源
        public string Type { get; set; }
        //詳細
        public string Detail { get; set; }
        //等級
        public ZLogLevel Level { get; set; }
        //異常
        public Exception Exception { get; set; }
        //事件類型
        public EventTypeEnum EventType { get; set; }

        public MessageEventArgs()
        {
        }

        public MessageEventArgs(string message, string type)
        {
            Message = message;
            Type = type;
        }

        public MessageEventArgs(string message, string detail, string type)
        {
            Message = message;
            Detail = detail;
            Type = type;
        }

        public MessageEventArgs(ZLogLevel level, string message, Exception exception)
        {
            Level = level;
            Message = message;
            Exception = exception;
        }

        public MessageEventArgs(EventTypeEnum type, object message)
        {
            EventType = type;
            Message = message;
        }
    }
}
