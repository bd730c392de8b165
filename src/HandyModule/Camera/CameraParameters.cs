namespace HandyModule.Camera
{
    /// <summary>
    /// 相机参数: what a camera reports of itself (GetCameraInfo) and what CameraOptions copies from
    /// it; MindVision keeps its own in m_tCameraInfo.
    /// </summary>
    public class CameraParameters
    {
        /// <summary>
        /// 型号
        /// </summary>
        public string Model { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public TriggerMode TriggerMode { get; set; }

        public TriggerSignalMode TriggerSignalMode { get; set; }

        public ExposureMode ExposureMode { get; set; } = ExposureMode.Timed;

        public double ExposureTime { get; set; }

        public double AnalogGain { get; set; }

        /// <summary>
        /// 模拟增益范围; Min and Max stay -1 while the camera reports none.
        /// </summary>
        public GainRange AnalogGainRange { get; set; } = new GainRange { Min = -1, Max = -1 };

        public double GammaValue { get; set; }

        public bool OpenGamma { get; set; }

        public bool GainAuto { get; set; }

        public double Gain { get; set; }

        public int BlueHundredGain { get; set; }

        public int GreenHundredGain { get; set; }

        public int RedHundredGain { get; set; }

        public bool OpenBalancedRatio { get; set; }

        public double BlueGain { get; set; }

        public double GreenGain { get; set; }

        public double RedGain { get; set; }

        /// <summary>
        /// 增益范围
        /// </summary>
        public class GainRange
        {
            public double Min { get; set; }

            public double Max { get; set; }
        }
    }
}
