namespace HandyModule
{
    /// <summary>
    /// Courtesy display of a decoding client.
    /// </summary>
    internal class QuickDisplay
    {
    }
}
