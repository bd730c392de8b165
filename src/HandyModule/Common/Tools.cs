/*
 * Reads a whole file into one byte array for code in this assembly.
 */
using System.IO;

namespace HandyModule.Common
{
    /// <summary>
    /// 工具方法
    /// </summary>
    internal static class Tools
    {
        /// <summary>
        /// 读取文件为字节数组
        /// </summary>
        public static byte[] ReadFileToByteArray(string path)
        {
            // A missing or unreadable file throws an exception instead of giving null or an empty
            // array.
            return File.ReadAllBytes(path);
        }
    }
}
