using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using HandyModule.Common;
using Newtonsoft.Json;

namespace Licensing2
{
    /// <summary>
    /// Licence of the licensed classes: granted only for an activation as RegisterForm writes it,
    /// Config/&lt;Consts.LicName&gt; under the current folder, a list of LicInfo of which one passes
    /// ComputerCode.VerifyActivationCode. Otherwise LicenseManager.Validate throws a
    /// LicenseException.
    /// </summary>
    public class ComponentLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            string licPath = Path.Combine(Directory.GetCurrentDirectory(), "Config", Consts.LicName);
            if (File.Exists(licPath) && Activated(File.ReadAllText(licPath)))
            {
                return new ComponentLicense(type.FullName);
            }
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, $"{type.FullName} is not activated: no valid {licPath}.");
            }
            return null;
        }

        private static bool Activated(string content)
        {
            try
            {
                List<LicInfo> licInfos = JsonConvert.DeserializeObject<List<LicInfo>>(content);
                // Checked exactly as RegisterForm checks an activation file before writing it.
                return licInfos != null && licInfos.Any(licInfo => ComputerCode.VerifyActivationCode(licInfo.ComputerCode.ToBase64String(), licInfo.ActivationCode.ToBase64String()));
            }
            catch (Exception)
            {
                return false;
            }
        }

        private class ComponentLicense : License
        {
            private readonly string licenseKey;

            public ComponentLicense(string licenseKey)
            {
                this.licenseKey = licenseKey;
            }

            public override string LicenseKey => licenseKey;

            public override void Dispose()
            {
            }
        }
    }
}
