namespace SoftekDecoding
{
    /// <summary>
    /// Settings file of a camera client.
    /// </summary>
    class SoftekOcrDecoder
    {
    }
}
