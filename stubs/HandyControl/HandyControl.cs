// Stand-in for HandyControl, a WPF control library that isn't served here: only what the Identity
// windows call. Growl's notices are shown as plain message boxes.
using System.Windows;

namespace HandyControl.Controls
{
    public static class Growl
    {
        public static void WarningGlobal(string message)
        {
            MessageBox.Show(message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static void ErrorGlobal(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

namespace HandyControl.Tools.Extension
{
    public static class StringExtension
    {
        /// <summary>
        /// Null, empty or only white space.
        /// </summary>
        public static bool IsBlank(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}

namespace HandyControl.Interactivity
{
    /// <summary>
    /// The Identity windows name this namespace; nothing in it is called.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
