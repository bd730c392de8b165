namespace HandyModule.Network
{
    /// <summary>
    /// 请求要求
    /// </summary>
    internal static class Require
    {
        /// <summary>
        /// Content-Type of the signed form posts.
        /// </summary>
        public const string ContentType = "application/x-www-form-urlencoded";
    }
}
