namespace HandyModule.Common
{
    /// <summary>
    /// 激活信息: the computer code and the activation code that the vendor signed for it.
    /// </summary>
    public class LicInfo
    {
        /// <summary>
        /// 激活认证号
        /// </summary>
        public string ComputerCode { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        public string ActivationCode { get; set; }
    }
}
