using System;

namespace HandyModule
{
    /// <summary>
    /// Socket接收狀態: the receive buffer of one connection, named by its Guid.
    /// </summary>
    public class StateObject
    {
        //接收區大小
        public const int BufferSize = 1024;
        //連線識別
        public Guid Id { get; }
        //接收區
        public byte[] Buffer { get; } = new byte[BufferSize];

        public StateObject(Guid id)
        {
            Id = id;
        }
    }
}
