namespace HandyModule.Camera
{
    /// <summary>
    /// 曝光模式
    /// </summary>
    public enum ExposureMode
    {
        Off,
        Timed
    }
}
