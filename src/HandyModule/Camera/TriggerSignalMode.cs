namespace HandyModule.Camera
{
    /// <summary>
    /// 触发信号
    /// </summary>
    public enum TriggerSignalMode
    {
        Software,
        Hardware
    }
}
