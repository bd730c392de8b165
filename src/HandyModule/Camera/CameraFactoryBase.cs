using System.Collections.Generic;
using System.Linq;

namespace HandyModule.Camera
{
    /// <summary>
    /// 相机工厂: which camera types the project can open, and the list of cameras of a type.
    /// </summary>
    public class CameraFactoryBase
    {
        /// <summary>
        /// 相机类型
        /// </summary>
        public CameraType CameraType { get; set; }

        /// <summary>
        /// True for the types the project can open: MindVision.
        /// </summary>
        public static bool CameraTypeCheck(CameraType type)
        {
            return type == CameraType.MindVision;
        }

        /// <summary>
        /// The attached cameras of CameraType; null when none is attached.
        /// </summary>
        public List<CameraInfo> CreateCameraList()
        {
            return CameraTypeCheck(CameraType) ? CameraMethod.LoadingMindVision()?.Where(t => t != null).ToList() : null;
        }
    }
}
