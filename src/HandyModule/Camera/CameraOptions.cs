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
        #endregion Methods
    }
}
