/*
 * Shows an error dialog that lets the user copy the text, open the debug log, build a failure
 * report folder, continue or quit. One constructor renders an exception through a fresh Logger and
 * treats it as unhandled. The other takes a ready title and message, and its flag decides whether
 * Continue or Quit is visible. The report button clears the report folder and copies the given log
 * file into it. It then copies each reserve log into a CrashLog folder beside the current log file
 * and adds the last one copied to the report. Continue either closes the dialog or turns it into a
 * Quit-only details view.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace HandyModule
{
    public class ErrorForm : Form
    {
        /// <summary>
        /// Decides what Continue does; the exception constructor sets it to true without changing
        /// any button's visibility.
        /// </summary>
        private bool isUnhandledException;
        private string logPath;
        private string bugReportPath;
        private IContainer components;
        private TextBox textBoxErrorMessage;
        private Button buttonCopy;
        private Button buttonViewLog;
        private Button buttonReportBug;
        private Button buttonContinue;
        private Label labelErrorCaption;
        private Button buttonQuit;
        private FlowLayoutPanel flowLayoutPanel1;

        public bool IsUnhandledException
        {
            get => isUnhandledException;
            private set => isUnhandledException = value;
        }

        public string LogPath
        {
            get => logPath;
            private set => logPath = value;
        }

        public string BugReportPath
        {
            get => bugReportPath;
            private set => bugReportPath = value;
        }

        public ErrorForm(Exception error, string logPath, string bugReportPath)
        {
            this.components = null;
            InitializeComponent();
            isUnhandledException = true;
            this.logPath = logPath;
            this.bugReportPath = bugReportPath;
            // With a null error, only a placeholder message is shown, and the title and caption
            // stay as the resources set them.
            if (error == null)
            {
                textBoxErrorMessage.Text = Strings.Unknown_error;
                return;
            }
            // The exception is logged once into a new Logger, and whatever that logger returns as
            // its contents becomes the box's lines.
            Logger logger = new Logger();
            logger.Log(error, unhandledException: true);
            textBoxErrorMessage.Lines = logger.GetLogContents();
            // Both selection values get the text length, which puts the caret after the last
            // character.
            textBoxErrorMessage.SelectionStart = textBoxErrorMessage.SelectionLength = textBoxErrorMessage.TextLength;
        }

        public ErrorForm(string errorTitle, string errorMessage, string logPath, string bugReportPath, bool unhandledException = true)
        {
            this.components = null;
            InitializeComponent();
            isUnhandledException = unhandledException;
            this.logPath = logPath;
            this.bugReportPath = bugReportPath;
            Text = errorTitle;
            labelErrorCaption.Text = Strings.Error_Occurs;
            // Bare \n breaks become Environment.NewLine so the multi-line TextBox shows them as
            // separate lines.
            textBoxErrorMessage.Text = errorMessage.Replace("\n", Environment.NewLine);
            buttonContinue.Visible = !isUnhandledException;
            buttonQuit.Visible = isUnhandledException;
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText refuses empty text.
            if (textBoxErrorMessage.TextLength > 0)
            {
                Clipboard.SetText(textBoxErrorMessage.Text);
            }
        }

        private void buttonViewLog_Click(object sender, EventArgs e)
        {
            DebugForm.OpenDebugLog();
        }

        /// <summary>
        /// The folder is created if missing, and its files are deleted one by one; a failed delete
        /// is only logged. Any exception outside the inner catches ends in the failure message with
        /// bugReportPath.
        /// </summary>
        private void buttonReportBug_Click(object sender, EventArgs e)
        {
            try
            {
                if (Logger.Logging)
                {
                    Logger.Instance.Log("Open JIRA");
                    Logger.Instance.Log("Open JIRA Path:" + bugReportPath);
                }
                if (!Directory.Exists(bugReportPath))
                {
                    Directory.CreateDirectory(bugReportPath);
                }
                string[] files = Directory.GetFiles(bugReportPath);
                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception error)
                    {
                        if (Logger.Logging)
                        {
                            Logger.Instance.Log(error);
                        }
                    }
                }
                DirectoryInfo directoryInfo = new DirectoryInfo(bugReportPath);
                if (Logger.Logging)
                {
                    Logger.Instance.Log("JIRA Path:" + directoryInfo.FullName);
                }
                Logger.Instance.Log("JIRA log Path:" + logPath + " " + File.Exists(logPath));
                // Copies without overwrite, so a missing logPath, or a same-named file that could
                // not be deleted, throws into the outer catch.
                File.Copy(logPath, directoryInfo.FullName + "\\" + Path.GetFileName(logPath));
                string reportLogPath = Logger.Instance.FilePath;
                foreach (string logReservePath in Logger.Instance.LogReservePaths)
                {
                    try
                    {
                        // Strips .physicslog and .errlog, drops any remaining extension and adds
                        // .physicslog: "a\run.errlog" and "a\run.errlog.physicslog" both give
                        // CrashLog\run.physicslog in the current log's folder.
                        string crashLogPath = Path.GetDirectoryName(Logger.Instance.FilePath) + "\\CrashLog\\" + Path.GetFileNameWithoutExtension(logReservePath.Replace(".physicslog", "").Replace(".errlog", "")) + ".physicslog";
                        Logger.Instance.Log("SaveLogFilesSubActionNoErrorForm1 Copy From:" + logReservePath);
                        Logger.Instance.Log("SaveLogFilesSubActionNoErrorForm1 Copy To:" + crashLogPath);
                        Directory.CreateDirectory(Path.GetDirectoryName(crashLogPath));
                        // An earlier copy is replaced. A reserve file that fails to copy is skipped,
                        // and the report keeps the last one that was copied.
                        File.Copy(logReservePath, crashLogPath, true);
                        // Each successful copy overwrites CrashLogPath, so after the loop it names
                        // the last reserve copied.
                        Logger.Instance.CrashLogPath = crashLogPath;
                        reportLogPath = crashLogPath;
                    }
                    catch (Exception error)
                    {
                        Logger.Instance.Log("SaveLogFilesSubActionNoErrorForm1 " + error.ToString());
                    }
                }
                // Holds the last reserve target copied, or the current log file when none was;
                // that may be logPath, whose copy it replaces.
                File.Copy(reportLogPath, directoryInfo.FullName + "\\" + Path.GetFileName(reportLogPath), true);
                if (Logger.Logging)
                {
                    Logger.Instance.Log("Open JIRA Reserve Log Paths Counts:" + Logger.Instance.LogReservePaths.Count);
                    Logger.Instance.Log("JIRA Reserve Log Path:" + reportLogPath + " " + File.Exists(reportLogPath));
                }
                using (new NoVirusScanner())
                {
                    CommonUtilities.ShowInfo("Failure report generated to: \r\n" + directoryInfo.FullName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                using (new NoVirusScanner())
                {
                    CommonUtilities.ShowInfo("Failure report generation failed: \r\n" + bugReportPath);
                }
            }
        }

        /// <summary>
        /// A handled error just closes. Otherwise the dialog switches to a details view: every
        /// button but Quit is hidden, the title becomes a new Logger's file path and the caption
        /// changes.
        /// </summary>
        private void buttonContinue_Click(object sender, EventArgs e)
        {
            if (!isUnhandledException)
            {
                Close();
            }
            else
            {
                buttonCopy.Visible = false;
                buttonReportBug.Visible = false;
                buttonViewLog.Visible = false;
                buttonContinue.Visible = false;
                buttonQuit.Visible = true;
                Text = new Logger().FilePath;
                labelErrorCaption.Text = Strings.Crash_Error_Details;
            }
        }

        /// <summary>
        /// Application.Exit ends the application's message loops, not only this dialog.
        /// </summary>
        private void buttonQuit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorForm));
            textBoxErrorMessage = new TextBox();
            buttonCopy = new Button();
            buttonViewLog = new Button();
            buttonReportBug = new Button();
            buttonContinue = new Button();
            labelErrorCaption = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            buttonQuit = new Button();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(textBoxErrorMessage, "textBoxErrorMessage");
            textBoxErrorMessage.Name = "textBoxErrorMessage";
            resources.ApplyResources(buttonCopy, "buttonCopy");
            buttonCopy.Name = "buttonCopy";
            buttonCopy.UseVisualStyleBackColor = true;
            buttonCopy.Click += new EventHandler(buttonCopy_Click);
            resources.ApplyResources(buttonViewLog, "buttonViewLog");
            buttonViewLog.Name = "buttonViewLog";
            buttonViewLog.UseVisualStyleBackColor = true;
            buttonViewLog.Click += new EventHandler(buttonViewLog_Click);
            resources.ApplyResources(buttonReportBug, "buttonReportBug");
            buttonReportBug.Name = "buttonReportBug";
            buttonReportBug.UseVisualStyleBackColor = true;
            buttonReportBug.Click += new EventHandler(buttonReportBug_Click);
            resources.ApplyResources(buttonContinue, "buttonContinue");
            buttonContinue.Name = "buttonContinue";
            buttonContinue.UseVisualStyleBackColor = true;
            buttonContinue.Click += new EventHandler(buttonContinue_Click);
            resources.ApplyResources(labelErrorCaption, "labelErrorCaption");
            labelErrorCaption.Name = "labelErrorCaption";
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(buttonQuit);
            flowLayoutPanel1.Controls.Add(buttonContinue);
            flowLayoutPanel1.Controls.Add(buttonViewLog);
            flowLayoutPanel1.Controls.Add(buttonReportBug);
            flowLayoutPanel1.Controls.Add(buttonCopy);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            resources.ApplyResources(buttonQuit, "buttonQuit");
            buttonQuit.Name = "buttonQuit";
            buttonQuit.UseVisualStyleBackColor = true;
            buttonQuit.Click += new EventHandler(buttonQuit_Click);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(labelErrorCaption);
            Controls.Add(textBoxErrorMessage);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ErrorForm";
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
