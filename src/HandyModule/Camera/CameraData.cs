using System;
using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
    /// <summary>
    /// Pairs decoded strings with the identifier of the request that produced them.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class CameraData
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
        /// One entry per decoded result; may be empty or null when nothing was decoded.
        /// </summary>
        private string[] _Datas;
        /// <summary>
        /// Gets or sets the datas.
        /// </summary>
        /// <value>The datas.</value>
        public string[] Datas
        {
            get { return _Datas; }
            set { _Datas = value; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraData"/> class.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <param name="datas">The datas.</param>
        public CameraData(string guid, string[] datas)
        {
            _Guid = guid;
            _Datas = datas;
        }
    }
}
