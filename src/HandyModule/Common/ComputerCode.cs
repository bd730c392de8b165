using System;
using System.Security.Cryptography;
using System.Text;

namespace HandyModule.Common
{
    /// <summary>
    /// 激活认证号的校验
    /// </summary>
    public static class ComputerCode
    {
        /// <summary>
        /// Public key that activation codes are verified against (RSA modulus, exponent 65537).
        /// No private key for it is made or kept in this project.
        /// </summary>
        private const string PublicKeyModulus =
            "9hvsIWR/K4tCRbREM0ETJ576stj77SemWRZgM0tnR+GJhejz/YDKt14OwpSxW9RJnBnhE+5WksZRsLk6NNMOP0iE93ht2IOVfGq2bAffEFwt7dwIHwcOtuhz5fSXGef1tFcKzIf41dJq+kmbnV6R3/CS+bSxGERuv1VNYFEHjmwxdRavSUzpli/kM8rZOcagT2kXNYu9Z7WzUptR31D/xXj4OGKnBMhJ7ZaPTR7AgG4/BoQwUNdl3d/2+NBa2mpYVH4u/V8jJWS48q0q07j4ybkCm2+an1GVIX4OSAQJ4O3HCW5vi36futUBlwgf0E1KnpuO+7QTQoWbouz6fg6bWw==";

        /// <summary>
        /// 校验授权码: both arguments are Base64 of the texts in the activation file. The
        /// activation code is the Base64 of the vendor's RSA signature (SHA-256) of the computer
        /// code; anything else fails.
        /// </summary>
        public static bool VerifyActivationCode(string computerCode, string activationCode)
        {
            try
            {
                byte[] computer = Convert.FromBase64String(computerCode);
                byte[] signature = Convert.FromBase64String(Encoding.UTF8.GetString(Convert.FromBase64String(activationCode)));
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.ImportParameters(new RSAParameters
                    {
                        Modulus = Convert.FromBase64String(PublicKeyModulus),
                        Exponent = new byte[] { 1, 0, 1 }
                    });
                    return rsa.VerifyData(computer, CryptoConfig.MapNameToOID("SHA256"), signature);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
