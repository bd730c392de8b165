/*
 * Checks that licensed classes refuse to work when the activation file is absent or holds a code
 * not issued for the machine. Refusal shows up as a LicenseException. When the check runs while
 * the class is first initialized, that exception arrives wrapped in a TypeInitializationException.
 */
using System;
using System.ComponentModel;
using System.IO;
using HandyModule.Camera;
using HandyModule.Common;
using HandyModule.Network;
using Newtonsoft.Json;
using Xunit;

namespace HandyModule.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// The refusal comes from type initialization, so the runtime wraps it; the inner exception
        /// is what marks it as a licence check.
        /// </summary>
        private static void AssertRefused(Action create)
        {
            var error = Assert.Throws<TypeInitializationException>(create);
            Assert.IsType<LicenseException>(error.InnerException);
        }

        [Fact]
        public void LicensedClassesRefuseWithoutAnActivation()
        {
            // Precondition: no Config activation file exists in the working folder, or the
            // refusals below cannot hold.
            Assert.False(File.Exists(Path.Combine("Config", Consts.LicName)));
            AssertRefused(() => new CameraWorker(Path.GetTempPath(), "camera"));
            AssertRefused(() => new CamFrameRate());
            AssertRefused(() => RequestMethods.HttpRequestGetMethod("http://localhost/", 1000, "text/plain"));
        }

        [Fact]
        public void MadeUpActivationCodeIsRefused()
        {
            Directory.CreateDirectory("Config");
            string licPath = Path.Combine("Config", Consts.LicName);
            var licInfo = new LicInfo { ComputerCode = "PC-0001", ActivationCode = Convert.ToBase64String(new byte[256]) };
            // The file holds a JSON array with one entry per computer code.
            File.WriteAllText(licPath, JsonConvert.SerializeObject(new[] { licInfo }));
            try
            {
                Assert.False(ComputerCode.VerifyActivationCode(licInfo.ComputerCode.ToBase64String(), licInfo.ActivationCode.ToBase64String()));
                Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(CameraWorker)));
                Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(RequestMethods)));
            }
            finally
            {
                // Deleting Config in finally restores the no-file precondition the other test
                // needs, even when an assertion fails.
                Directory.Delete("Config", true);
            }
        }
    }
}
