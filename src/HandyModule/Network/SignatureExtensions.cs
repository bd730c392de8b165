using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace HandyModule.Network
{
    /// <summary>
    /// 请求签名: the Content-MD5, Date and Authorization headers of a signed request.
    /// </summary>
    internal static class SignatureExtensions
    {
        /// <summary>
        /// The appSettings key of the application's secret, which signs the requests. It is set in
        /// the program's configuration file; none is kept in the code.
        /// </summary>
        public const string SecretSetting = "RequestSecret";

        /// <summary>
        /// MD5 of the bytes.
        /// </summary>
        public static byte[] ComputeHash(this byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        /// <summary>
        /// Lowercase hex of the bytes.
        /// </summary>
        public static string ToHexString(this byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// Content-MD5 (Base64 of the body's MD5), the date in HTTP form, and the Authorization:
        /// Base64 of the HMAC-SHA256, under the application's secret, of the two joined by a line
        /// feed.
        /// </summary>
        public static void CreateSignature(this byte[] body, out string contentMd5, out string date, out string authorization)
        {
            string secret = ConfigurationManager.AppSettings[SecretSetting];
            if (string.IsNullOrEmpty(secret))
            {
                throw new ConfigurationErrorsException($"The application's secret (appSettings \"{SecretSetting}\") is not set.");
            }
            contentMd5 = Convert.ToBase64String(body.ComputeHash());
            date = DateTime.UtcNow.ToString("r");
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                authorization = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(contentMd5 + "\n" + date)));
            }
        }

        /// <summary>
        /// Signs the UTF-8 bytes of the text.
        /// </summary>
        public static void CreateSignature(this string body, out string contentMd5, out string date, out string authorization)
        {
            Encoding.UTF8.GetBytes(body).CreateSignature(out contentMd5, out date, out authorization);
        }
    }
}
