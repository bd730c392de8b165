using System;

namespace HandyModule.Camera
{
    /// <summary>
    /// 采集完成事件参数: the image of a single trigger, or all images of a multiple one.
    /// </summary>
    public class CameraCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// 图像
        /// </summary>
        public CameraImage[] Images { get; }

        public CameraCompleteEventArgs(CameraImage image)
        {
            Images = new[] { image };
        }

        public CameraCompleteEventArgs(CameraImage[] images)
        {
            Images = images;
        }
    }
}
