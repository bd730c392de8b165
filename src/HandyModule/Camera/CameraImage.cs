using System;
using System.Runtime.InteropServices;
using System.Drawing;
namespace HandyModule.Camera
{
    /// <summary>
    /// Pairs a captured bitmap with the identifier of the request that produced it, so results can
    /// be routed back to their caller.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class CameraImage
    {
        private string _Guid;
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public string Guid
        {
            get { return _Guid; }
            set { _Guid = value; }
        }

        /// <summary>
        /// The bitmap is held by reference; whoever disposes it invalidates this object.
        /// </summary>
        private Bitmap _Image;
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public Bitmap Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        private string _FilePath;
        /// <summary>
        /// Gets or sets the folder that the image belongs to.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraImage"/> class, to be filled by an
        /// object initializer.
        /// </summary>
        public CameraImage() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraImage"/> class.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <param name="image">The image.</param>
        public CameraImage(string guid, Bitmap image)
        {
            _Guid = guid;
            _Image = image;
        }
    }
}
