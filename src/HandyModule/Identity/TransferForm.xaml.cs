/*
 * Moves the saved license to another machine: after confirmation it sets ComputerCode on the first
 * entry of the Config license list to the ToBase64String form of the entered hardware ID. Success
 * sets DialogResult to true, errors show a Growl message, and a missing license file ends the
 * handler without a message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HandyControl.Interactivity;
using HandyControl.Tools.Extension;
using HandyModule.Common;
using Newtonsoft.Json;
using Growl = HandyControl.Controls.Growl;

namespace HandyModule.Identity
{
    /// <summary>
    /// TransferForm.xaml 的交互逻辑
    /// </summary>
    public partial class TransferForm : Window
    {
        public TransferForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 转移按钮点击事件
        /// </summary>
        private void ButtonTransfer_OnClick(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("确定要进行转移授权吗？", "提示信息", MessageBoxButton.OKCancel, MessageBoxImage.Information);
            // Choosing Cancel stops before any file is touched.
            if (result.Equals(System.Windows.MessageBoxResult.Cancel))
                return;

            try
            {
                var path = Path.Combine(Directory.GetCurrentDirectory(), "Config", Consts.LicName);
                // With no saved license there is nothing to transfer, and the dialog stays open.
                if (!File.Exists(path))
                    return;

                string content = File.ReadAllText(path);
                // This expects the list shape RegisterForm writes; a single object makes this
                // throw into the catch.
                var licInfo = JsonConvert.DeserializeObject<List<LicInfo>>(content);
                // Only the first entry changes; any other entries are written back as they were.
                licInfo.FirstOrDefault().ComputerCode = textBoxHardwareID.Text.Trim().ToBase64String();

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                content = JsonConvert.SerializeObject(licInfo);
                File.WriteAllText(path, content);

                // The dialog closes with a true result only after the file has been written.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                Growl.ErrorGlobal($"转移异常，原因：\r\n{ex.Message}");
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
