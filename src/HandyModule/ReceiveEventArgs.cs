using System;

namespace HandyModule
{
    /// <summary>
    /// 接收事件參數: the data received.
    /// </summary>
    public class ReceiveEventArgs<T> : EventArgs
    {
        //接收資料
        public T Data { get; }

        public ReceiveEventArgs(T data)
        {
            Data = data;
        }
    }
}
