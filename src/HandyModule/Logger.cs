using System;
using System.Collections.Generic;
using System.IO;

namespace HandyModule
{
    /// <summary>
    /// A log of timestamped entries, kept in memory and appended to FilePath. Logged is raised once
    /// per new entry, after it has been added, on the thread that logged it.
    /// </summary>
    public class Logger
    {
        private static readonly Lazy<Logger> instance = new Lazy<Logger>(() => new Logger());
        private readonly List<string> entries = new List<string>();

        /// <summary>
        /// Whether the program keeps its shared log; callers check it before logging to Instance.
        /// </summary>
        public static bool Logging { get; set; } = true;

        /// <summary>
        /// The program's shared log.
        /// </summary>
        public static Logger Instance => instance.Value;

        public event EventHandler Logged;

        /// <summary>
        /// One file a day under SystemEnvironment.DebugLogFolderPath, shared by the loggers of
        /// that day.
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Earlier log files that a failure report copies into the CrashLog folder.
        /// </summary>
        public List<string> LogReservePaths { get; } = new List<string>();

        /// <summary>
        /// Where the last reserve log was copied for a failure report.
        /// </summary>
        public string CrashLogPath { get; set; }

        public Logger()
        {
            FilePath = Path.Combine(SystemEnvironment.DebugLogFolderPath, SystemEnvironment.ApplicationName + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        public int Count
        {
            get { lock (entries) return entries.Count; }
        }

        public string this[int index]
        {
            get { lock (entries) return entries[index]; }
        }

        public string[] GetLogContents()
        {
            lock (entries) return entries.ToArray();
        }

        public void Log(string message)
        {
            string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            lock (entries)
            {
                entries.Add(entry);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, entry + Environment.NewLine);
            }
            Logged?.Invoke(this, EventArgs.Empty);
        }

        public void Log(Exception exception, bool unhandledException = false)
        {
            Log((unhandledException ? "Unhandled exception: " : "Exception: ") + exception);
        }
    }
}
