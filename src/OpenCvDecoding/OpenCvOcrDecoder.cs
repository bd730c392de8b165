using NormeRix.Utility;

namespace OpenCvDecoding
{
    /// <summary>
    /// Image adjustment of a camera client: saturation and contrast, the sharpening kernels, and
    /// the integral time of the last adjusted image.
    /// </summary>
    class OpenCvOcrDecoder
    {
        readonly int[] adjustValues = new int[2];
        ImageSharpnessKernels sharpnessKernel;
        ImageSharpnessKernels pointKernel;
        double integralTime;

        /// <summary>
        /// Index 0 holds saturation and index 1 contrast; callers set them in place.
        /// </summary>
        internal int[] GetAdjustValues() { return adjustValues; }

        internal ImageSharpnessKernels GetSharpnessKernel() { return sharpnessKernel; }

        internal void SetKernelAttr(ImageSharpnessKernels sharpness, ImageSharpnessKernels point)
        {
            sharpnessKernel = sharpness;
            pointKernel = point;
        }

        /// <summary>
        /// In ms; 0 until an image has been adjusted.
        /// </summary>
        internal double GetIntegralTime() { return integralTime; }
    }
}
