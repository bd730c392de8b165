namespace HandyModule
{
    /// <summary>
    /// Level of a message raised through MessageEventArgs.
    /// </summary>
    public enum ZLogLevel
    {
        ERROR
    }
}
