/*
 * Builds the error text and shows it in a modal ErrorForm, which is disposed once closed. The text
 * is the message alone, or the message, a blank line and the exception's text when an exception is
 * given.
 */
using System;
using System.IO;

namespace HandyModule
{
    /// <summary>
    /// Shows an error that the program continues after, through ErrorForm.
    /// </summary>
    public static class ErrorBox
    {
        public static void Show(string title, string message, Exception exception)
        {
            string text = exception == null ? message : message + Environment.NewLine + Environment.NewLine + exception;
            // The report folder is BugReport under the debug log folder, and the log path comes
            // from Logger.Instance.
            string bugReportPath = Path.Combine(SystemEnvironment.DebugLogFolderPath, "BugReport");
            using (ErrorForm errorForm = new ErrorForm(title, text, Logger.Instance.FilePath, bugReportPath, unhandledException: false))
            {
                errorForm.ShowDialog();
            }
        }
    }
}
