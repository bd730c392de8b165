namespace HandyModule.Common
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// 激活文件名, under Config in the current folder
        /// </summary>
        public const string LicName = "License.lic";
    }
}
