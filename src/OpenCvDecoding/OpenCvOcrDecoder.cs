namespace OpenCvDecoding
{
    /// <summary>
    /// Image adjustment of a camera client.
    /// </summary>
    class OpenCvOcrDecoder
    {
    }
}
