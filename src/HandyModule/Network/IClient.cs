namespace HandyModule.Network
{
    /// <summary>
    /// 网络客户端, as the TCP server event arguments carry it.
    /// </summary>
    public interface IClient
    {
    }
}
