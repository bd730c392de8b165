/*
 * Shows the application's log in a window kept as one shared instance. The constructor fills a
 * read-only text box with the logger's existing lines and scrolls to the end. It then subscribes
 * to the logger's Logged event, so each later entry is appended as it arrives. OpenDebugLog is the
 * entry point: when FlappySocket.OpenServerForCurrentUser returns a socket, it focuses the
 * existing process and sends it "OpenDebugLog"; otherwise it gets or creates the shared form and
 * shows it. A user close only hides the form, so the instance and its subscription last until
 * disposal, which unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace HandyModule
{
    public class DebugForm : Form
    {
        /// <summary>
        /// Matches the System.EventHandler signature; Logger_Logged wraps itself in it to call back
        /// through Invoke.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);
        /// <summary>
        /// Set by the constructor; GetFormInstance replaces it only when it is null or disposed.
        /// </summary>
        private static DebugForm currentInstance;
        private IContainer components;
        private Button buttonUpload;
        private Button buttonCopy;
        private RichTextBox logTextBox;
        private Button buttonClose;
        private LinkLabel filePathLinkLabel;
        private FlowLayoutPanel buttonPanel;
        private Label titleLabel;
        private Button buttonOpenFolder;

        /// <summary>
        /// Raised by the upload button only when no pending download is set; with no subscriber the
        /// button does nothing.
        /// </summary>
        public event EventHandler UploadRequested;

        public Logger Logger { get; private set; }

        public bool HasUploadRequested => UploadRequested != null;

        private DebugForm(Logger logger)
        {
            InitializeComponent();
            titleLabel.Text = SystemEnvironment.ApplicationName + " " + SystemEnvironment.ApplicationVersion + " " + Strings.Debug_Log;
            logTextBox.ReadOnly = true;
            logTextBox.Font = new Font("Courier New", 8.25F);
            logTextBox.WordWrap = false;
            filePathLinkLabel.Text = logger.FilePath;
            // The link opens the path read here, at construction.
            string linkTarget = logger.FilePath;
            filePathLinkLabel.LinkClicked += delegate
            {
                using (new NoVirusScanner(print: false))
                {
                    Process.Start(linkTarget);
                }
            };
            currentInstance = this;
            Logger = logger;
            // A null result leaves the box empty; each line is followed by its own newline, so the
            // text ends with one and the caret goes after it.
            string[] logContents = Logger.GetLogContents();
            if (logContents != null)
            {
                foreach (string item in logContents)
                {
                    logTextBox.AppendText(item + Environment.NewLine);
                }
            }
            // Moves the caret to the end and scrolls there, so the newest lines are in view.
            logTextBox.SelectionLength = 0;
            logTextBox.SelectionStart = logTextBox.Text.Length;
            logTextBox.ScrollToCaret();
            // Subscribed after the existing contents are loaded; each event appends only the
            // logger's last entry, not the whole log.
            logger.Logged += Logger_Logged;
            // In read-file-only mode uploads stay disabled, whether or not anything subscribed.
            if (SystemEnvironment.ReadFileOnlyMode)
            {
                buttonUpload.Enabled = false;
            }
            buttonCopy.Click += delegate
            {
                // Clipboard.SetText refuses empty text.
                if (logTextBox.TextLength > 0)
                {
                    Clipboard.SetText(logTextBox.Text);
                }
            };
            buttonOpenFolder.Click += delegate
            {
                try
                {
                    CommonUtilities.OpenFolder(SystemEnvironment.DebugLogFolderPath);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                    ErrorBox.Show("Error", Strings.Show_Folder_Error, ex);
                }
            };
            buttonUpload.Click += delegate
            {
                if (this.UploadRequested != null)
                {
                    // A pending download blocks the upload and shows a message instead.
                    if (string.IsNullOrWhiteSpace(SystemEnvironment.MetroPrinterPendingDownload))
                    {
                        this.UploadRequested(this, EventArgs.Empty);
                        return;
                    }
                    using (new NoVirusScanner(print: false))
                    {
                        MessageBox.Show(Strings.Debug_Message_1);
                    }
                }
            };
            buttonClose.Click += delegate
            {
                Close();
            };
        }

        /// <summary>
        /// Runs on whichever thread logged. Off the UI thread, it re-invokes itself through Invoke,
        /// which waits for the UI thread. On the UI thread, it appends Logger[Count - 1].
        /// </summary>
        private void Logger_Logged(object sender, EventArgs e)
        {
            if (logTextBox.InvokeRequired)
            {
                logTextBox.Invoke(new EventHandler(Logger_Logged), sender, e);
            }
            else
            {
                logTextBox.AppendText(Logger[Logger.Count - 1] + Environment.NewLine);
            }
        }

        /// <summary>
        /// Returns the shared form as it is, hidden or not; the logger argument is used only when a
        /// new form has to be built.
        /// </summary>
        public static DebugForm GetFormInstance(Logger logger)
        {
            if (currentInstance == null || currentInstance.IsDisposed)
            {
                currentInstance = new DebugForm(logger);
            }
            return currentInstance;
        }

        /// <summary>
        /// Any exception is swallowed, and it is logged only when logging is on.
        /// </summary>
        public static void OpenDebugLog()
        {
            try
            {
                FlappySocket flappySocket = FlappySocket.OpenServerForCurrentUser();
                if (flappySocket != null)
                {
                    CommonUtilities.FocusExistingProcess();
                    flappySocket.Send("OpenDebugLog");
                }
                else
                {
                    GetFormInstance(CommonUtilities.GetInstance(checkProcessCount: false).Logger).Show();
                }
            }
            catch (Exception ex)
            {
                if (Logger.Logging)
                {
                    Logger.Instance.Log(ex);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The logger outlives the form, so it no longer calls into it.
            if (disposing)
            {
                Logger.Logged -= Logger_Logged;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DebugForm));
            buttonUpload = new Button();
            buttonCopy = new Button();
            logTextBox = new RichTextBox();
            buttonClose = new Button();
            filePathLinkLabel = new LinkLabel();
            buttonPanel = new FlowLayoutPanel();
            titleLabel = new Label();
            buttonOpenFolder = new Button();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(buttonUpload, "buttonUpload");
            buttonUpload.Name = "buttonUpload";
            buttonUpload.UseVisualStyleBackColor = true;
            resources.ApplyResources(buttonCopy, "buttonCopy");
            buttonCopy.Name = "buttonCopy";
            buttonCopy.UseVisualStyleBackColor = true;
            resources.ApplyResources(logTextBox, "logTextBox");
            logTextBox.Name = "logTextBox";
            resources.ApplyResources(buttonClose, "buttonClose");
            buttonClose.Name = "buttonClose";
            buttonClose.UseVisualStyleBackColor = true;
            resources.ApplyResources(filePathLinkLabel, "filePathLinkLabel");
            filePathLinkLabel.Name = "filePathLinkLabel";
            filePathLinkLabel.TabStop = true;
            resources.ApplyResources(buttonPanel, "buttonPanel");
            buttonPanel.Controls.Add(buttonOpenFolder);
            buttonPanel.Controls.Add(buttonUpload);
            buttonPanel.Controls.Add(buttonCopy);
            buttonPanel.Controls.Add(buttonClose);
            buttonPanel.Name = "buttonPanel";
            resources.ApplyResources(titleLabel, "titleLabel");
            titleLabel.Name = "titleLabel";
            resources.ApplyResources(buttonOpenFolder, "buttonOpenFolder");
            buttonOpenFolder.Name = "buttonOpenFolder";
            buttonOpenFolder.UseVisualStyleBackColor = true;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = buttonClose;
            Controls.Add(titleLabel);
            Controls.Add(buttonPanel);
            Controls.Add(filePathLinkLabel);
            Controls.Add(logTextBox);
            ControlBox = false;
            Name = "DebugForm";
            FormClosing += new FormClosingEventHandler(DebugForm_FormClosing);
            Load += new System.EventHandler(DebugForm_Load);
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void DebugForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only a user close becomes a hide, keeping the instance for GetFormInstance; closes for
        /// other reasons go ahead.
        /// </summary>
        private void DebugForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void OpenLogFile()
        {
            string path = Logger.FilePath;
            using (new NoVirusScanner(print: false))
            {
                Process.Start(path);
            }
        }
    }
}
