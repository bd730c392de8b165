namespace HandyModule.Network
{
    /// <summary>
    /// 日志类型 of a TCP server log event.
    /// </summary>
    public enum LogType
    {
    }
}
