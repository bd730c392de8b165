using System;
using System.Drawing;

namespace HandyModule.Camera
{
    /// <summary>
    /// 图像数据事件参数: the camera and the image it delivered; a delivered image is a single
    /// frame unless the raiser says otherwise.
    /// </summary>
    public class CameraReceiveEventArgs : EventArgs
    {
        /// <summary>
        /// 相机
        /// </summary>
        public CameraBase Camera { get; }

        /// <summary>
        /// 图像
        /// </summary>
        public Image Image { get; }

        /// <summary>
        /// 触发类型
        /// </summary>
        public EventTypeEnum EventType { get; set; } = EventTypeEnum.TriggerSingle;

        public CameraReceiveEventArgs(CameraBase camera, Image image)
        {
            Camera = camera;
            Image = image;
        }
    }
}
