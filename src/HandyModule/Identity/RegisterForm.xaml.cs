/*
 * Activation dialog: the user supplies a hardware ID and a license file, the file's LicInfo is
 * checked with ComputerCode.VerifyActivationCode, and only a license that passes is saved as a
 * one-item JSON list under the Config folder. A successful save sets DialogResult to true; every
 * failure shows a global Growl message and leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HandyControl.Interactivity;
using HandyControl.Tools.Extension;
using HandyModule.Common;
using Newtonsoft.Json;
using Growl = HandyControl.Controls.Growl;

namespace HandyModule.Identity
{
    /// <summary>
    /// RegisterForm.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterForm : Window
    {
        public RegisterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击标题栏移动窗口位置
        /// </summary>
        private void RegisterForm_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, so presses of other buttons are
            // ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void RegisterForm_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// 激活按钮点击事件
        /// </summary>
        private void ButtonActivation_OnClick(object sender, RoutedEventArgs e)
        {
            // Any exception from reading, parsing, verifying or writing lands in the catch below
            // and is shown as the reason.
            try
            {
                // The hardware ID box is only checked for being blank; verification uses the codes
                // inside the license file.
                if (textBoxHardwareID.Text.IsBlank())
                {
                    Growl.WarningGlobal($"激活认证号为空！");
                    return;
                }
                else if (textBoxLicensePath.Text.IsBlank())
                {
                    Growl.WarningGlobal($"请选择激活文件！");
                    return;
                }

                //1.校验授权码-执行成功再写入，执行失败不允许写入
                var content = File.ReadAllText(textBoxLicensePath.Text.Trim());
                // The file must hold a single LicInfo object; a JSON array fails to deserialize
                // and is reported by the catch.
                var licInfo = JsonConvert.DeserializeObject<LicInfo>(content);
                // Both codes are passed in their ToBase64String form, not as stored in the file.
                var result = ComputerCode.VerifyActivationCode(licInfo.ComputerCode.ToBase64String(), licInfo.ActivationCode.ToBase64String());
                if (!result)
                {
                    Growl.ErrorGlobal($"对不起，激活失败！");
                    return;
                }

                // The path is built from the current directory, not the executable's folder.
                string licPath = Path.Combine(Directory.GetCurrentDirectory(), "Config", Consts.LicName);
                // Wrapping the license in a list gives the array shape that TransferForm reads
                // back; any existing license file is replaced.
                content = JsonConvert.SerializeObject(new List<LicInfo>() { licInfo });
                Directory.CreateDirectory(Path.GetDirectoryName(licPath));
                File.WriteAllText(licPath, content);

                // Setting DialogResult closes the window and makes ShowDialog return true.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                Growl.ErrorGlobal($"激活异常，原因：\r\n{ex.Message}");
            }
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
