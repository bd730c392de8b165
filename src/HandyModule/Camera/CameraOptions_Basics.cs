/*
 * Declares the camera-selection, trigger, exposure and gain settings, together with the folder
 * used for camera configuration. Each property only stores and returns its backing field. The
 * Category and Description attributes group the properties under "Camera" and supply their help
 * text when they are shown in a PropertyGrid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
namespace HandyModule.Camera
{
    partial class CameraOptions
    {
        /// <summary>
        /// Holds a CameraInfo such as those LoadingMindVision returns; its ToString gives the "Name
        /// - SerialNumber" text shown for it.
        /// </summary>
        private CameraInfo _Camera;
        /// <summary>
        /// Gets or sets the camera.
        /// </summary>
        /// <value>The camera.</value>
        [Description("相机信息.")]
        [Category("Camera")]
        public CameraInfo Camera
        {
            get { return _Camera; }
            set { _Camera = value; }
        }
        /// <summary>
        /// The property is named Type while its field is _CameraType; the property name is the one
        /// that appears in the grid.
        /// </summary>
        private CameraType _CameraType;
        /// <summary>
        /// 相机类型.
        /// </summary>
        [Category("Camera")]
        [Description("相机类型.")]
        public CameraType Type
        {
            get { return _CameraType; }
            set { _CameraType = value; }
        }

        /// <summary>
        /// TriggerMode, TriggerSignalMode and ExposureMode are overwritten from a camera's
        /// parameters by updateStructByCameraInfo, as are ExposureTime and AnalogGain.
        /// </summary>
        private TriggerMode _TriggerMode;
        /// <summary>
        /// 触发模式.
        /// </summary>
        [Description("触发模式.")]
        [Category("Camera")]
        public TriggerMode TriggerMode
        {
            get { return _TriggerMode; }
            set { _TriggerMode = value; }
        }

        private TriggerSignalMode _TriggerSignalMode;
        /// <summary>
        /// 触发信号模式.
        /// </summary>
        [Description("触发信号模式.")]
        [Category("Camera")]
        public TriggerSignalMode TriggerSignalMode
        {
            get { return _TriggerSignalMode; }
            set { _TriggerSignalMode = value; }
        }

        private ExposureMode _ExposureMode;
        /// <summary>
        /// 曝光模式.
        /// </summary>
        [Description("曝光模式.")]
        [Category("Camera")]
        public ExposureMode ExposureMode
        {
            get { return _ExposureMode; }
            set { _ExposureMode = value; }
        }

        /// <summary>
        /// No unit or range is enforced here; any double is stored as given.
        /// </summary>
        private Double _ExposureTime;
        /// <summary>
        /// 曝光时间.
        /// </summary>
        [Description("曝光时间.")]
        [Category("Camera")]
        public Double ExposureTime
        {
            get { return _ExposureTime; }
            set { _ExposureTime = value; }
        }

        private Double _AnalogGain;
        /// <summary>
        /// 增益.
        /// </summary>
        [Description("增益.")]
        [Category("Camera")]
        public Double AnalogGain
        {
            get { return _AnalogGain; }
            set { _AnalogGain = value; }
        }
        /// <summary>
        /// FolderNameEditor makes the grid open a folder browser, so the stored value is a folder
        /// path rather than a file.
        /// </summary>
        private String _ConfigPath;
        /// <summary>
        /// 相机配置文件.
        /// </summary>
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [Description("相机配置文件")]
        [Category("Camera")]
        public String ConfigPath
        {
            get { return _ConfigPath; }
            set { _ConfigPath = value; }
        }
    }
}
