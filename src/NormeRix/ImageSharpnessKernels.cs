namespace NormeRix.Utility
{
    /// <summary>
    /// Sharpening kernels of the image adjustment: Default leaves the image as it is.
    /// </summary>
    public enum ImageSharpnessKernels
    {
        Default,
        Kernel1,
        Kernel2,
        Kernel3,
        Kernel4
    }
}
