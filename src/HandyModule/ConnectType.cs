namespace HandyModule
{
    /// <summary>
    /// 連線類型: how DeviceClient reaches the device.
    /// </summary>
    public enum ConnectType
    {
        RS232,
        TCPIP,
        OPOS
    }
}
