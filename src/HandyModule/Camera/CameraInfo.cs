using System;
using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
    /// <summary>
    /// Describes one enumerated camera; instances are matched to live devices by SerialNumber, not
    /// by index or name.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class CameraInfo
    {
        /// <summary>
        /// Position in the device list at enumeration time; it can change between enumerations, so
        /// it is not a stable identity.
        /// </summary>
        private int _index;
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        /// <summary>
        /// The only field CameraConnected compares against the live device list, so it must be kept
        /// when settings are saved and reloaded.
        /// </summary>
        private string _SerialNumber;
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { _SerialNumber = value; }
        }
        /// <summary>
        /// Carries a "USB-" or "VIRTUAL-" prefix for those transports, so it differs from the name
        /// stored on the device itself.
        /// </summary>
        private string _Name;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _ProductName;
        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }

        private string _ProductSeries;
        /// <summary>
        /// Gets or sets the product series.
        /// </summary>
        /// <value>The product series.</value>
        public string ProductSeries
        {
            get { return _ProductSeries; }
            set { _ProductSeries = value; }
        }
        /// <summary>
        /// Opens this camera (a MindVision camera, the type the project can open) and hands it to
        /// the client, closing the one it had. True when the camera reports itself opened.
        /// </summary>
        public bool OpenCameraByCameraSelect(ClientBase client)
        {
            CameraBase camera = new MindVision();
            if (!camera.Open(this))
            {
                return false;
            }
            client.camera?.Close();
            client.camera = camera;
            return true;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Used as the display text in lists and the property grid, for example "USB-Line1 -
            // 12345678".
            return $"{Name} - {SerialNumber}";
        }
    }
}
