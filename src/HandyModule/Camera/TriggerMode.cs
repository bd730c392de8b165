namespace HandyModule.Camera
{
    /// <summary>
    /// 触发模式
    /// </summary>
    public enum TriggerMode
    {
        Off,
        On
    }
}
