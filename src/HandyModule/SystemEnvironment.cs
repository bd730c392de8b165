using System;
using System.IO;
using System.Reflection;

namespace HandyModule
{
    /// <summary>
    /// What the debug window and the error dialog show and use of the running program; the
    /// program may set each.
    /// </summary>
    public static class SystemEnvironment
    {
        private static readonly AssemblyName program = (Assembly.GetEntryAssembly() ?? typeof(SystemEnvironment).Assembly).GetName();

        public static string ApplicationName { get; set; } = program.Name;

        public static string ApplicationVersion { get; set; } = program.Version.ToString();

        /// <summary>
        /// While true, the debug window offers no upload.
        /// </summary>
        public static bool ReadFileOnlyMode { get; set; }

        public static string DebugLogFolderPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName, "DebugLog");

        /// <summary>
        /// A download still pending on the printer; while it is set, the debug window doesn't
        /// upload.
        /// </summary>
        public static string MetroPrinterPendingDownload { get; set; }
    }
}
