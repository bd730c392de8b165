using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
    /// <summary>
    /// Holds the chosen camera type together with the array of cameras last found for it; both
    /// start unset, so CameraList stays null until a caller assigns an enumeration result.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class CameraEntity
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraEntity"/> class.
        /// </summary>
        public CameraEntity() { }

        #endregion Public Methods

        #endregion Methods

        #region Properties

        private CameraType _CameraType;
        /// <summary>
        /// Gets or sets the camera type.
        /// </summary>
        /// <value>The type of the camera.</value>
        public CameraType CameraType
        {
            get { return _CameraType; }
            set { _CameraType = value; }
        }

        /// <summary>
        /// May be null when enumeration found no devices, and entries may be null for devices of an
        /// unhandled transport.
        /// </summary>
        private CameraInfo[] _CameraList;
        /// <summary>
        /// Gets or sets the camera list.
        /// </summary>
        /// <value>The camera list.</value>
        public CameraInfo[] CameraList
        {
            get { return _CameraList; }
            set { _CameraList = value; }
        }

        private string _Name;
        /// <summary>
        /// Gets or sets the name shown in the camera list.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private CameraInfo _Value;
        /// <summary>
        /// Gets or sets the camera of that name.
        /// </summary>
        /// <value>The camera.</value>
        public CameraInfo Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        #endregion Properties
    }
}
