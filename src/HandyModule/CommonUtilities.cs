using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HandyModule
{
    /// <summary>
    /// Helpers of the running program: its shared instance and log, its other instances, folders
    /// and information boxes.
    /// </summary>
    public class CommonUtilities
    {
        private static readonly Lazy<CommonUtilities> instance = new Lazy<CommonUtilities>(() => new CommonUtilities());

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public Logger Logger => Logger.Instance;

        /// <summary>
        /// The shared instance; with checkProcessCount, null while another instance of this
        /// program runs, which is brought to the front instead.
        /// </summary>
        public static CommonUtilities GetInstance(bool checkProcessCount)
        {
            if (checkProcessCount && OtherProcesses().Length > 0)
            {
                FocusExistingProcess();
                return null;
            }
            return instance.Value;
        }

        public static void OpenFolder(string path)
        {
            Process.Start(path);
        }

        /// <summary>
        /// Brings the window of another running instance of this program to the front.
        /// </summary>
        public static void FocusExistingProcess()
        {
            Process other = OtherProcesses().FirstOrDefault(p => p.MainWindowHandle != IntPtr.Zero);
            if (other != null)
            {
                SetForegroundWindow(other.MainWindowHandle);
            }
        }

        public static void ShowInfo(string text)
        {
            MessageBox.Show(text, SystemEnvironment.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static Process[] OtherProcesses()
        {
            Process current = Process.GetCurrentProcess();
            return Process.GetProcessesByName(current.ProcessName).Where(p => p.Id != current.Id).ToArray();
        }
    }
}
