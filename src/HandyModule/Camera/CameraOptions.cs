/*
 * Persisted camera settings built on SettingsBase<CameraOptions> and split over partial files;
 * this part copies values read from a camera into the options.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public partial class CameraOptions : SettingsBase<CameraOptions>
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraOptions"/> class.
        /// </summary>
        public CameraOptions() { }

        /// <summary>
        /// Takes the camera's own parameters into these options.
        /// </summary>
        /// <param name="info">The camera's parameters.</param>
        public void updateStructByCameraInfo(CameraParameters info)
        {
            // Eighteen values are copied one to one, with no range checks. Camera, Type,
            // ConfigPath and every decoding setting keep their current values.
            TriggerMode = info.TriggerMode;
            TriggerSignalMode = info.TriggerSignalMode;
            ExposureMode = info.ExposureMode;
            ExposureTime = info.ExposureTime;
            AnalogGain = info.AnalogGain;
            GammaValue = info.GammaValue;
            OpenGamma = info.OpenGamma;
            GainAuto = info.GainAuto;
            Gain = info.Gain;
            BlueHundredGain = info.BlueHundredGain;
            GreenHundredGain = info.GreenHundredGain;
            RedHundredGain = info.RedHundredGain;
            OpenBalancedRatio = info.OpenBalancedRatio;
            BlueGain = info.BlueGain;
            GreenGain = info.GreenGain;
            RedGain = info.RedGain;
            Width = info.Width;
            Height = info.Height;
        }
        #endregion Methods
    }
}
