using System;

namespace HandyModule.Camera
{
    /// <summary>
    /// 状态改变事件参数: the camera, its status, a message and what else the raiser adds.
    /// </summary>
    public class CameraChangeEventArgs : EventArgs
    {
        /// <summary>
        /// 相机
        /// </summary>
        public CameraBase Camera { get; }

        /// <summary>
        /// 工作状态
        /// </summary>
        public int Status { get; }

        /// <summary>
        /// 通知信息
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// 附加数据
        /// </summary>
        public object Data { get; }

        public CameraChangeEventArgs(CameraBase camera, int status, string message, object data)
        {
            Camera = camera;
            Status = status;
            Message = message;
            Data = data;
        }
    }
}
