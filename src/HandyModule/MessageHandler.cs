using System.Windows.Forms;

namespace HandyModule
{
    /// <summary>
    /// Tells the user something, in a message box.
    /// </summary>
    public static class MessageHandler
    {
        public static void Show(string message)
        {
            MessageBox.Show(message, SystemEnvironment.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
