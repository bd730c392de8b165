using System.Net.Sockets;

namespace HandyModule.Network
{
    /// <summary>
    /// New clients count as authorized because IsAuthorization starts true; set it false to deny
    /// one.
    /// </summary>
    public class ClientInfo
    {
        #region 变量属性

        #region 网络Client

        /// <summary>
        /// 连接Id
        /// </summary>
        public int ClientId { get; set; }

        /// <summary>
        /// 客户端ID
        /// </summary>
        public string ClientNo { get; set; }

        /// <summary>
        /// 授权状态
        /// </summary>
        public bool IsAuthorization { get; set; } = true;

        /// <summary>
        /// 心跳检测方式
        /// </summary>
        public HeartCheckType HeartCheckType;

        /// <summary>
        /// 心跳指令字节
        /// </summary>
        public byte[] HeartbeatByte;

        /// <summary>
        /// 心跳指令字符
        /// </summary>
        public string Heartbeat;

        #endregion 网络Client

        #endregion 变量属性
    }
}
