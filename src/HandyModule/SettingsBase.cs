namespace HandyModule
{
    /// <summary>
    /// Base of the option classes that the settings grids edit (DecodingOptions, CameraOptions).
    /// </summary>
    public abstract class SettingsBase<T> where T : SettingsBase<T>
    {
    }
}
