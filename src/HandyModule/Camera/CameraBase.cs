/*
 * Defines the common shape of a camera driver: subclasses implement the abstract load,
 * acquisition, trigger and settings hooks, while the base holds the camera's identity and imaging
 * parameters as overridable properties. Images, status changes and errors reach callers through
 * three events, which can only be raised inside this class, so subclasses go through the protected
 * ImageReceivedMethod, StatusChangedMethod and ErrorMessagedMethod helpers. Initialize only runs
 * Loading, Open records the chosen CameraInfo's serial number and name, and Dispose routes to the
 * virtual Close so a subclass's own teardown runs. The protected fields share names and defaults
 * with several properties but are separate storage from those auto-properties, so changing one
 * leaves the other as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace HandyModule.Camera
{
    /// <summary>
    /// 相机基础类，定义了相机基础接口。
    /// </summary>
    public abstract class CameraBase
    {
        #region 定义事件

        ///<summary>
        /// 图像数据事件
        ///</summary>
        [Description("图像数据事件")]
        public event EventHandler<CameraReceiveEventArgs> OnReceivedEvent;

        /// <summary>
        /// 图像数据委托
        /// </summary>
        /// <param name="data">图像数据</param>
        protected virtual void ImageReceivedMethod(Image data)
        {
            // With no subscribers the null-conditional invoke does nothing, so the frame is simply
            // dropped. Handlers run synchronously on the thread that calls this method, so a slow
            // subscriber holds up the caller.
            OnReceivedEvent?.Invoke(this, new CameraReceiveEventArgs(this, data));
        }



        /// <summary>
        /// 状态改变事件
        /// </summary>
        [Description("状态改变事件")]
        public event EventHandler<CameraChangeEventArgs> OnChangedEvent;

        /// <summary>
        /// 状态改变委托
        /// </summary>
        /// <param name="status">工作状态</param>
        /// <param name="message">通知信息</param>
        protected virtual void StatusChangedMethod(int status, string message)
        {
            // The fourth argument is always null here. A field-like event can only be invoked
            // inside the class that declares it, so a subclass override cannot raise
            // OnChangedEvent itself and must call this base method to notify subscribers.
            OnChangedEvent?.Invoke(this, new CameraChangeEventArgs(this, status, message, null));
        }



        /// <summary>
        /// 消息通知事件
        /// </summary> 
        [Description("消息通知事件")]
        public event EventHandler<MessageEventArgs> OnMessagedEvent;

        /// <summary>
        /// 消息通知委托
        /// </summary>
        /// <param name="message">通知消息</param>
        /// <param name="exception">异常信息</param>
        protected virtual void ErrorMessagedMethod(string message, Exception exception)
        {
            // Every message raised here carries ZLogLevel.ERROR whatever its content, so
            // subscribers cannot tell routine notices from failures by their level.
            OnMessagedEvent?.Invoke(this, new MessageEventArgs(ZLogLevel.ERROR, message, exception));
        }

        #endregion

        #region 定义属性

        /// <summary>
        /// 标识
        /// </summary>
        public int Id { get; set; } = -1;

        /// <summary>
        /// 序列
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 连接状态
        /// </summary>
        public virtual bool Connected { get; set; }

        /// <summary>
        /// 工作状态
        /// </summary>
        public bool WorkState { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 相机
        /// </summary>
        public CameraInfo[] Cameras { get; set; }

        /// <summary>
        /// 配置路径
        /// </summary>
        public string ConfigPath { get; set; }

        /// <summary>
        /// 模拟增益
        /// </summary>
        public virtual double AnalogGain { get; set; } = 0;

        /// <summary>
        /// 触发模式
        /// </summary>
        public virtual TriggerMode TriggerMode { get; set; } = TriggerMode.Off;

        /// <summary>
        /// 触发信号
        /// </summary>
        public virtual TriggerSignalMode TriggerSignalMode { get; set; } = TriggerSignalMode.Software;

        /// <summary>
        /// 曝光模式
        /// </summary>
        public virtual ExposureMode ExposureMode { get; set; } = ExposureMode.Timed;

        /// <summary>
        /// 曝光时间
        /// </summary>
        public virtual double ExposureTime { get; set; } = 0;

        /// <summary>
        /// 伽马值
        /// </summary>
        public virtual double GammaValue { get; set; }

        /// <summary>
        /// 启用伽马
        /// </summary>
        public virtual bool OpenGamma { get; set; }

        /// <summary>
        /// 自动增益
        /// </summary>
        public virtual bool GainAuto { get; set; }

        /// <summary>
        /// 增益
        /// </summary>
        public virtual double Gain { get; set; }

        /// <summary>
        /// 蓝色增益(百分比)
        /// </summary>
        public virtual int BlueHundredGain { get; set; }

        /// <summary>
        /// 绿色增益(百分比)
        /// </summary>
        public virtual int GreenHundredGain { get; set; }

        /// <summary>
        /// 红色增益(百分比)
        /// </summary>
        public virtual int RedHundredGain { get; set; }

        /// <summary>
        /// 启用白平衡
        /// </summary>
        public virtual bool OpenBalancedRatio { get; set; }

        /// <summary>
        /// 蓝色增益
        /// </summary>
        public virtual double BlueGain { get; set; }

        /// <summary>
        /// 绿色增益
        /// </summary>
        public virtual double GreenGain { get; set; }

        /// <summary>
        /// 红色增益
        /// </summary>
        public virtual double RedGain { get; set; }

        /// <summary>
        /// 图像宽度
        /// </summary>
        public virtual int Width { get; set; }

        /// <summary>
        /// 图像高度
        /// </summary>
        public virtual int Height { get; set; }

        #endregion

        #region 定义变量

        /// <summary>
        /// 配置路径
        /// </summary>
        protected string configPath;


        /// <summary>
        /// 触发模式
        /// </summary>
        protected TriggerMode triggerMode = TriggerMode.Off;

        /// <summary>
        /// 触发模式
        /// </summary>
        protected TriggerSignalMode triggerSignalMode = TriggerSignalMode.Software;


        /// <summary>
        /// 曝光模式
        /// </summary>
        protected ExposureMode exposureMode = ExposureMode.Timed;

        /// <summary>
        /// 曝光时间
        /// </summary>
        protected double exposureTime = 0.0;

        /// <summary>
        /// 模拟增益
        /// </summary>
        protected double analogGain = 0.0;

        #endregion



        /// <summary>
        /// 加载-声明[必要方法]
        /// </summary>
        public abstract void Loading();

        /// <summary>
        /// 初始化: loads the camera.
        /// </summary>
        public virtual void Initialize()
        {
            // Loading is abstract, so each subclass supplies this step; an override of Initialize
            // that does not call base.Initialize also skips Loading.
            Loading();
        }

        /// <summary>
        /// 释放: closes the camera.
        /// </summary>
        public virtual void Dispose()
        {
            // Close is virtual, so this call runs the subclass's Close; with no override it only
            // clears WorkState.
            Close();
        }

        /// <summary>
        /// 连接: keeps the chosen camera's serial number and name. The base holds no device, so it
        /// reports the camera as not yet opened and the subclass connects it.
        /// </summary>
        public virtual bool Open(CameraInfo camera)
        {
            // A null camera sets both Sn and Name to null instead of throwing.
            Sn = camera?.SerialNumber;
            Name = camera?.Name;
            // False means no device was opened; the result callers see depends on what a subclass
            // override returns.
            return false;
        }

        /// <summary>
        /// 断开: ends the work state; the subclass then releases its device.
        /// </summary>
        public virtual bool Close()
        {
            // Only WorkState changes here; Connected keeps its value, so a subclass that tracks
            // the connection has to reset it in its own Close.
            WorkState = false;
            // The base returns true unconditionally, since nothing here can fail.
            return true;
        }

        /// <summary>
        /// 相机参数: the camera's current parameters, as its properties hold them.
        /// </summary>
        public virtual CameraParameters GetCameraInfo()
        {
            // Each value is read through the virtual properties, so an override that queries the
            // device supplies the value copied here. The result is a new object each call, and it
            // does not follow later changes to the camera.
            return new CameraParameters
            {
                Width = Width,
                Height = Height,
                TriggerMode = TriggerMode,
                TriggerSignalMode = TriggerSignalMode,
                ExposureMode = ExposureMode,
                ExposureTime = ExposureTime,
                AnalogGain = AnalogGain,
                GammaValue = GammaValue,
                OpenGamma = OpenGamma,
                GainAuto = GainAuto,
                Gain = Gain,
                BlueHundredGain = BlueHundredGain,
                GreenHundredGain = GreenHundredGain,
                RedHundredGain = RedHundredGain,
                OpenBalancedRatio = OpenBalancedRatio,
                BlueGain = BlueGain,
                GreenGain = GreenGain,
                RedGain = RedGain
            };
        }

        /// <summary>
        /// 一次白平衡: the base holds no device, so there is nothing to balance.
        /// </summary>
        public virtual void BalanceWhiteOnce()
        {
        }


        /// <summary>
        /// 启动-声明[必要方法]
        /// </summary>
        public abstract bool Start();

        /// <summary>
        /// 停止-声明[必要方法]
        /// </summary>
        public abstract bool Stop();


        /// <summary>
        /// 设置-声明[必要方法]
        /// </summary>
        public abstract void Setting();


        /// <summary>
        /// 默认设置-声明[必要方法]
        /// </summary>
        public abstract bool DefaultSetting();

        /// <summary>
        /// 加载设置-声明[必要方法]
        /// </summary>
        public abstract bool LoadSetting();

        /// <summary>
        /// 保存设置-声明[必要方法]
        /// </summary>
        public abstract bool SaveSetting();



        /// <summary>
        /// 软触发-声明[必要方法]
        /// </summary>
        public abstract bool SoftTrigger();
    }
}
