/*
 * Drives the debug log window and the error dialog through their private controls, found by field
 * name through TestHelpers.Field, and checks the files they write. The constructor points the
 * debug log folder at a fresh temp folder, so the loggers each test creates write there. The error
 * dialog tests use a WinForms Timer, which ticks on the UI thread while a modal dialog or message
 * box runs its loop. That timer closes the boxes a user would otherwise close, so the blocking
 * calls can return.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class LogFormsTests
    {
        public LogFormsTests()
        {
            // xUnit builds a new instance for every test, so each test gets its own random folder
            // before it creates any logger.
            SystemEnvironment.DebugLogFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        [Fact]
        public void DebugFormShowsTheLogAsItGrows()
        {
            var logger = new Logger();
            logger.Log("one");
            logger.Log("two");
            logger.Log("three");
            DebugForm form = DebugForm.GetFormInstance(logger);
            form.Show();
            var log = TestHelpers.Field<RichTextBox>(form, "logTextBox");
            // Three Log calls give three non-empty lines; empty lines are skipped because the box
            // text can end with a line break.
            Assert.Equal(3, log.Lines.Count(line => line.Length > 0));

            logger.Log("four");
            // Logging after the form is shown still reaches the box, and each line ends with a
            // space and the message after whatever prefix the logger adds.
            Assert.EndsWith(" four", log.Lines.Where(line => line.Length > 0).Last());
            // Four calls give exactly four file lines, so each Log call appends one line to the
            // file.
            Assert.Equal(4, File.ReadAllLines(logger.FilePath).Length);

            TestHelpers.Field<Button>(form, "buttonCopy").PerformClick();
            Assert.Equal(log.Text, Clipboard.GetText());

            int uploads = 0;
            form.UploadRequested += (s, e) => uploads++;
            TestHelpers.Field<Button>(form, "buttonUpload").PerformClick();
            Assert.Equal(1, uploads);

            // A user close only hides the shared window.
            TestHelpers.Field<Button>(form, "buttonClose").PerformClick();
            Assert.False(form.Visible);
            Assert.False(form.IsDisposed);
            // A later request with a different logger still returns the same hidden window, not a
            // new one.
            Assert.Same(form, DebugForm.GetFormInstance(new Logger()));
        }

        [Fact]
        public void ErrorFormShowsAnExceptionAndLeavesOnlyQuitAfterContinue()
        {
            Exception error;
            // Throwing and catching gives the exception a real stack trace, as an actual failure
            // would have.
            try { throw new InvalidOperationException("disk full"); }
            catch (Exception ex) { error = ex; }

            using (var form = new ErrorForm(error, "log.txt", "report"))
            {
                form.Show();
                Assert.Contains("InvalidOperationException: disk full", TestHelpers.Field<TextBox>(form, "textBoxErrorMessage").Text);

                // For an unhandled exception, Continue keeps the dialog open and leaves Quit as
                // the only way out, with the title now showing the log file path.
                TestHelpers.Field<Button>(form, "buttonContinue").PerformClick();
                Assert.True(form.Visible);
                Assert.True(TestHelpers.Field<Button>(form, "buttonQuit").Visible);
                Assert.False(TestHelpers.Field<Button>(form, "buttonContinue").Visible);
                Assert.False(TestHelpers.Field<Button>(form, "buttonReportBug").Visible);
                Assert.Equal(new Logger().FilePath, form.Text);
            }

            // With unhandledException false there is no Quit button, and Continue just hides the
            // dialog.
            using (var form = new ErrorForm("Title", "handled\nerror", "log.txt", "report", unhandledException: false))
            {
                form.Show();
                Assert.False(TestHelpers.Field<Button>(form, "buttonQuit").Visible);
                TestHelpers.Field<Button>(form, "buttonContinue").PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void ReportBugCopiesTheLogIntoANewReportFolder()
        {
            string logPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            File.WriteAllText(logPath, "log text");
            string reportPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            using (var form = new ErrorForm("Title", "message", logPath, reportPath, unhandledException: false))
            {
                form.Show();
                // The report ends with an information box, closed here as a user would.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matching forms first, because closing one changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        open.Close();
                };
                timer.Start();
                TestHelpers.Field<Button>(form, "buttonReportBug").PerformClick();
                timer.Stop();
            }

            // The report folder did not exist before; it now holds a copy of the given log and of
            // the shared logger's file, each under its own file name.
            Assert.Equal("log text", File.ReadAllText(Path.Combine(reportPath, Path.GetFileName(logPath))));
            Assert.True(File.Exists(Path.Combine(reportPath, Path.GetFileName(Logger.Instance.FilePath))));
        }

        [Fact]
        public void ReportBugFromErrorBoxGeneratesTheReport()
        {
            // Report bug in ErrorBox's dialog, then close the information box and the dialog,
            // noting what the box said.
            string said = null;
            // clicked makes the tick press Report bug only once per ErrorBox.Show call, since the
            // dialog stays visible while the report runs.
            bool clicked = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Each tick looks for the information box first. Once that box is shown the report
                // is done, so its message is recorded and both the box and the dialog are closed.
                // Closing them lets the modal ErrorBox.Show call return.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                ErrorForm dialog = Application.OpenForms.OfType<ErrorForm>().FirstOrDefault(f => f.Visible);
                if (box != null)
                {
                    said = TestHelpers.Field<string>(box, "msgbox_text");
                    box.Close();
                    dialog.Close();
                }
                else if (dialog != null && !clicked)
                {
                    clicked = true;
                    // BeginInvoke queues the click, so the tick handler returns before the report
                    // starts and shows its own box.
                    dialog.BeginInvoke((Action)TestHelpers.Field<Button>(dialog, "buttonReportBug").PerformClick);
                }
            };
            timer.Start();
            // Logging first means the shared logger has written to its file before the report
            // copies it.
            Logger.Instance.Log("before the report");
            ErrorBox.Show("Title", "Open folder failed", null);
            Assert.StartsWith("Failure report generated to:", said);

            // With a reserve log, it is copied into CrashLog beside the log, and into the report;
            // one that can't be copied is left out.
            string run = Guid.NewGuid().ToString("N");
            string reserve = Path.Combine(Path.GetTempPath(), run + ".errlog");
            File.WriteAllText(reserve, "reserve text");
            Logger.Instance.LogReservePaths.Add(reserve);
            Logger.Instance.LogReservePaths.Add(Path.Combine(Path.GetTempPath(), run + "-missing.errlog"));
            said = null;
            clicked = false;
            try { ErrorBox.Show("Title", "Open folder failed", null); }
            finally { Logger.Instance.LogReservePaths.Clear(); timer.Stop(); }
            Assert.StartsWith("Failure report generated to:", said);
            // The copied reserve file keeps its base name, takes the physicslog extension and sits
            // under BugReport in the debug log folder. The missing second path raises no error.
            string report = Path.Combine(SystemEnvironment.DebugLogFolderPath, "BugReport", run + ".physicslog");
            Assert.Equal("reserve text", File.ReadAllText(report));
        }
    }
}
