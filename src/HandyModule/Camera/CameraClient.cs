/*
 * A concrete ClientBase for a camera, built from a file path and camera name that go straight to
 * the base constructor. Each lifecycle and settings override returns true or does nothing, without
 * touching any device, and the private handlers only echo message text to the console.
 */
using System;
using System.Drawing;

namespace HandyModule.Camera
{
    /// <summary>
    /// 相机类
    /// </summary>
    public class CameraClient : ClientBase
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CameraClient(string filePath, string cameraName) : base(filePath, cameraName)
        {
        }

        #region 实现方法
        /// <summary>
        /// 消息返回事件
        /// </summary>
        private void OnMessages(object sender, MessageEventArgs e)
        {
            // Only the Message text is printed; the log level and exception the args were built
            // with are not written out.
            Console.WriteLine($"{e.Message}");
        }

        /// <summary>
        /// 接收数据事件
        /// </summary>
        private void OnReceived(object sender, CameraReceiveEventArgs e)
        {
        }

        /// <summary>
        /// 消息返回事件
        /// </summary>
        private void OnError(object sender, MessageEventArgs e)
        {
            // The output matches OnMessages, so errors and ordinary messages look the same on the
            // console.
            Console.WriteLine($"{e.Message}");
        }



        /// <summary>
        /// 改变状态
        /// </summary>
        private void OnChanged(object sender, CameraChangeEventArgs e)
        {

        }




        /// <summary>
        /// 拍照返回的图片
        /// </summary>
        private void ReceiveImage(Bitmap bitmap)
        {

        }
        #endregion


        /// <summary>
        /// 初始化
        /// </summary>
        public override bool Initialize()
        {
            // Always reports success, so callers that check this result before Start carry on.
            return true;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// 启动
        /// </summary> 
        public override bool Start()
        {
            // Returns true without starting acquisition, so nothing here feeds ReceiveImage or
            // OnReceived.
            return true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override bool Stop()
        {
            // Returns true even if Start was never called.
            return true;
        }


        /// <summary>
        /// 软触发
        /// </summary>
        public override bool SoftTrigger()
        {
            // Reports the trigger as sent, though no frame is requested.
            return true;
        }


        /// <summary>
        /// 加载设置
        /// </summary>
        public override bool LoadSetting()
        {
            // Nothing is read; the result is always true.
            return true;
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public override bool SaveSetting()
        {
            // Nothing is written; the result is always true.
            return true;
        }


        /// <summary>
        /// 默认设置
        /// </summary>
        public override bool DefaultSetting()
        {
            // No values are reset; the result is always true.
            return true;
        }


        /// <summary>
        /// 可选设置
        /// </summary>
        public override void OptionSettings()
        {
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        public override void GetParameter()
        {
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        public override void SetParameter()
        {
        }

        /// <summary>
        /// 设置界面
        /// </summary>
        public override void Setting()
        {
        }
    }
}
