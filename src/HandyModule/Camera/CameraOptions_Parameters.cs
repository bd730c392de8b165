/*
 * Holds the camera's gamma, gain, white-balance and image-size settings, the image's saturation,
 * contrast and sharpening kernels, and the capture mode, count and timings, each as a plain field
 * behind a property. The setters store whatever they are given with no range check, so the ranges
 * named in the descriptions (1-3, 1-5, mode 1 or 2) hold only if callers keep them. PointKernel,
 * SharpnessKernel, CaptureMode and CaptureCount start at 1; every other value starts at its type's
 * default, zero or false. Category groups the properties under Camera, Image and Capture, and
 * Description gives each one its help text in a PropertyGrid.
 */
using System;
using System.ComponentModel;

namespace HandyModule.Camera
{
    /// <summary>
    /// The options that SetParameter hands to the camera, the image adjustment and the capture.
    /// </summary>
    public partial class CameraOptions
    {
        /// <summary>
        /// Starts at 0.0, and any Double, negative or NaN included, is stored as given.
        /// </summary>
        private Double _GammaValue;
        /// <summary>
        /// 伽马值.
        /// </summary>
        [Description("伽马值.")]
        [Category("Camera")]
        public Double GammaValue
        {
            get { return _GammaValue; }
            set { _GammaValue = value; }
        }

        /// <summary>
        /// The gamma switch is kept apart from GammaValue, so turning it off leaves the gamma value
        /// in place.
        /// </summary>
        private Boolean _OpenGamma;
        /// <summary>
        /// 启用伽马.
        /// </summary>
        [Description("启用伽马.")]
        [Category("Camera")]
        public Boolean OpenGamma
        {
            get { return _OpenGamma; }
            set { _OpenGamma = value; }
        }

        /// <summary>
        /// GainAuto and Gain are independent fields, so setting one never changes the other.
        /// </summary>
        private Boolean _GainAuto;
        /// <summary>
        /// 自动增益.
        /// </summary>
        [Description("自动增益.")]
        [Category("Camera")]
        public Boolean GainAuto
        {
            get { return _GainAuto; }
            set { _GainAuto = value; }
        }

        private Double _Gain;
        /// <summary>
        /// 数字增益.
        /// </summary>
        [Description("数字增益.")]
        [Category("Camera")]
        public Double Gain
        {
            get { return _Gain; }
            set { _Gain = value; }
        }

        /// <summary>
        /// The three percent gains are int, while BlueGain, GreenGain and RedGain are Double. Both
        /// sets are stored side by side, and none is worked out from another.
        /// </summary>
        private int _BlueHundredGain;
        /// <summary>
        /// 蓝色增益(百分比).
        /// </summary>
        [Description("蓝色增益(百分比).")]
        [Category("Camera")]
        public int BlueHundredGain
        {
            get { return _BlueHundredGain; }
            set { _BlueHundredGain = value; }
        }

        private int _GreenHundredGain;
        /// <summary>
        /// 绿色增益(百分比).
        /// </summary>
        [Description("绿色增益(百分比).")]
        [Category("Camera")]
        public int GreenHundredGain
        {
            get { return _GreenHundredGain; }
            set { _GreenHundredGain = value; }
        }

        private int _RedHundredGain;
        /// <summary>
        /// 红色增益(百分比).
        /// </summary>
        [Description("红色增益(百分比).")]
        [Category("Camera")]
        public int RedHundredGain
        {
            get { return _RedHundredGain; }
            set { _RedHundredGain = value; }
        }

        /// <summary>
        /// The white-balance switch starts false. The six colour gains keep their values whatever
        /// it holds.
        /// </summary>
        private Boolean _OpenBalancedRatio;
        /// <summary>
        /// 启用白平衡.
        /// </summary>
        [Description("启用白平衡.")]
        [Category("Camera")]
        public Boolean OpenBalancedRatio
        {
            get { return _OpenBalancedRatio; }
            set { _OpenBalancedRatio = value; }
        }

        private Double _BlueGain;
        /// <summary>
        /// 蓝色增益.
        /// </summary>
        [Description("蓝色增益.")]
        [Category("Camera")]
        public Double BlueGain
        {
            get { return _BlueGain; }
            set { _BlueGain = value; }
        }

        private Double _GreenGain;
        /// <summary>
        /// 绿色增益.
        /// </summary>
        [Description("绿色增益.")]
        [Category("Camera")]
        public Double GreenGain
        {
            get { return _GreenGain; }
            set { _GreenGain = value; }
        }

        private Double _RedGain;
        /// <summary>
        /// 红色增益.
        /// </summary>
        [Description("红色增益.")]
        [Category("Camera")]
        public Double RedGain
        {
            get { return _RedGain; }
            set { _RedGain = value; }
        }

        /// <summary>
        /// Width and Height start at 0 and take any int, negative ones included.
        /// </summary>
        private int _Width;
        /// <summary>
        /// 图像宽度.
        /// </summary>
        [Description("图像宽度.")]
        [Category("Camera")]
        public int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private int _Height;
        /// <summary>
        /// 图像高度.
        /// </summary>
        [Description("图像高度.")]
        [Category("Camera")]
        public int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        private int _Saturation;
        /// <summary>
        /// 饱和度.
        /// </summary>
        [Description("饱和度.")]
        [Category("Image")]
        public int Saturation
        {
            get { return _Saturation; }
            set { _Saturation = value; }
        }

        private int _Contrast;
        /// <summary>
        /// 对比度.
        /// </summary>
        [Description("对比度.")]
        [Category("Image")]
        public int Contrast
        {
            get { return _Contrast; }
            set { _Contrast = value; }
        }

        /// <summary>
        /// Starts at 1, the low end of its 1-3 range, so a new CameraOptions already holds a value
        /// inside the range.
        /// </summary>
        private int _PointKernel = 1;
        /// <summary>
        /// 点锐化核(1-3).
        /// </summary>
        [Description("点锐化核(1-3).")]
        [Category("Image")]
        public int PointKernel
        {
            get { return _PointKernel; }
            set { _PointKernel = value; }
        }

        /// <summary>
        /// Starts at 1, the low end of its 1-5 range.
        /// </summary>
        private int _SharpnessKernel = 1;
        /// <summary>
        /// 锐化核(1-5).
        /// </summary>
        [Description("锐化核(1-5).")]
        [Category("Image")]
        public int SharpnessKernel
        {
            get { return _SharpnessKernel; }
            set { _SharpnessKernel = value; }
        }

        /// <summary>
        /// Starts at 1, single capture. Any other int, not only 1 or 2, is stored as given.
        /// </summary>
        private int _CaptureMode = 1;
        /// <summary>
        /// 采集模式(1单张,2多张).
        /// </summary>
        [Description("采集模式(1单张,2多张).")]
        [Category("Capture")]
        public int CaptureMode
        {
            get { return _CaptureMode; }
            set { _CaptureMode = value; }
        }

        /// <summary>
        /// Starts at 1, so a fresh object asks for one image.
        /// </summary>
        private int _CaptureCount = 1;
        /// <summary>
        /// 采集张数.
        /// </summary>
        [Description("采集张数.")]
        [Category("Capture")]
        public int CaptureCount
        {
            get { return _CaptureCount; }
            set { _CaptureCount = value; }
        }

        /// <summary>
        /// The interval, delay and timeout are all milliseconds and all start at 0.
        /// </summary>
        private int _CaptureInterval;
        /// <summary>
        /// 采集间隔[ms].
        /// </summary>
        [Description("采集间隔[ms].")]
        [Category("Capture")]
        public int CaptureInterval
        {
            get { return _CaptureInterval; }
            set { _CaptureInterval = value; }
        }

        private int _CaptureDelay;
        /// <summary>
        /// 采集延时[ms].
        /// </summary>
        [Description("采集延时[ms].")]
        [Category("Capture")]
        public int CaptureDelay
        {
            get { return _CaptureDelay; }
            set { _CaptureDelay = value; }
        }

        private int _CaptureTimeout;
        /// <summary>
        /// 采集超时[ms].
        /// </summary>
        [Description("采集超时[ms].")]
        [Category("Capture")]
        public int CaptureTimeout
        {
            get { return _CaptureTimeout; }
            set { _CaptureTimeout = value; }
        }
    }
}
