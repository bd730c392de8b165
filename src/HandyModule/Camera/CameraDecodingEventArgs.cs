using System;

namespace HandyModule.Camera
{
    /// <summary>
    /// 解码事件参数 of ClientBase.OnDecodingEvent; nothing raises the event yet, so it carries
    /// nothing.
    /// </summary>
    public class CameraDecodingEventArgs : EventArgs
    {
    }
}
