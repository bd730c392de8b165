namespace HandyModule.Network
{
    /// <summary>
    /// 心跳检测方式 of a client.
    /// </summary>
    public enum HeartCheckType
    {
    }
}
