/*
 * Decodes images given as a file path, a stream or a bitmap into an array of strings, and either
 * shows the image in a Windows Forms PictureBox or hands it back as a WPF ImageSource.
 * DecodingOptions holds the settings for the basic options and three engines, and its Category and
 * Description attributes lay it out for a PropertyGrid. Settings opens the DecodingSettings dialog
 * on the client's options, and that dialog writes the grid's object back into the client.
 * OCRDecodingBase is the shape an engine takes, with level, timeout, contrast and quality values
 * and two DecodeBitmap forms. FileLastTimeComparer orders files newest first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;

namespace HandyModule
{
    public partial class DecodingClient : IDisposable
    {
        /// <summary>
        /// Both strings are set once by the constructor and then only read, through GetConfigPath
        /// and GetSourceName.
        /// </summary>
        readonly string libraryName, configFilePath;
        public event EventHandler<MessageEventArgs> OnMessagedEvent;
        /// <summary>
        /// Starts null. It is internal so that DecodingSettings.ApplyOptions can assign it, and
        /// that is the only place here that fills it.
        /// </summary>
        internal DecodingOptions options;
        private readonly QuickDisplay courtesyDisplay;
        private readonly DecodingEngines.OcrEngine x3Engine;
        private readonly SoftekDecoding.SoftekOcrDecoder softekDecoder;
        private readonly OpenCvDecoding.OpenCvOcrDecoder openCvDecoder;
        /// <summary>
        /// Only stores the two strings; it opens no file and builds no engine.
        /// </summary>
        public DecodingClient(string path, string name)
        {
            configFilePath = path;
            libraryName = name;
        }
        public bool Initialize() { return true; }
        /// <summary>
        /// Releases nothing itself. It only stops the runtime from running a finalizer for this
        /// object.
        /// </summary>
        public void Dispose() { GC.SuppressFinalize(this); }
        #region Property
        internal string GetConfigPath() { return configFilePath; }
        internal string GetSourceName() { return libraryName; }
        #endregion
        #region Public
        /// <summary>
        /// ShowDialog is modal, so this call returns only after the dialog closes. By then the
        /// button handlers have written any applied options into the client, and the using block
        /// then disposes the form.
        /// </summary>
        public void Settings()
        {
            using (DecodingSettings settings = new DecodingSettings(this))
            {
                settings.ShowDialog();
            }
        }

        #region FileFunction
        /// <summary>
        /// The PictureBox overloads are for Windows Forms callers, and with the default null no
        /// image is shown. They stand before the ImageSource ones: Mono, which has no WPF, looks a
        /// caller's overload up in this order and fails at the first one that names a WPF type.
        /// </summary>
        public string[] DecodingData(string filePath, PictureBox imagePicture = null, Rectangle rectangle = new Rectangle())
        {
            // The default of new Rectangle() is needed because a struct parameter can only default
            // to its parameterless value. A one-argument call such as DecodingData(path) binds to
            // this overload, because an out parameter can never be left out.
            return ObtainDecodingResult(filePath, imagePicture, rectangle);
        }
        public string[] DecodingData(MemoryStream sm, PictureBox imagePicture = null, Rectangle rectangle = new Rectangle())
        {
            return ObtainDecodingResult(sm, imagePicture, rectangle);
        }
        public string[] DecodingData(Bitmap bmp, PictureBox imagePicture = null, Rectangle rectangle = new Rectangle())
        {
            return ObtainDecodingResult(bmp, imagePicture, rectangle);
        }
        /// <summary>
        /// The out handle has no default, so these overloads are chosen only when the caller passes
        /// an ImageSource variable with out.
        /// </summary>
        public string[] DecodingData(string filePath, out ImageSource handle, Rectangle rectangle = new Rectangle())
        {
            return ObtainDecodingResult(filePath, out handle, rectangle);
        }
        public string[] DecodingData(MemoryStream sm, out ImageSource handle, Rectangle rectangle = new Rectangle())
        {
            return ObtainDecodingResult(sm, out handle, rectangle);
        }
        public string[] DecodingData(Bitmap bmp, out ImageSource handle, Rectangle rectangle = new Rectangle())
        {
            return ObtainDecodingResult(bmp, out handle, rectangle);
        }
        #endregion
        #endregion
        #region Method
        /// <summary>
        /// Re-raises the message with the original sender. When nobody has subscribed, the ?. makes
        /// the call do nothing.
        /// </summary>
        void msgDelegate(object sender, MessageEventArgs e)
        {
            OnMessagedEvent?.Invoke(sender, e);
        }
        #endregion
    }
    /// <summary>
    /// All values are plain fields with no checks in the setters, so any int the grid accepts is
    /// stored as it is, including negatives.
    /// </summary>
    public class DecodingOptions : SettingsBase<DecodingOptions>
    {
        #region Basics
        /// <summary>
        /// A fresh instance, which is what Reset puts in the grid, gets these defaults: one result,
        /// every engine enabled, X3 timeout -1 and level 5. X5 and X6 leave timeout, level and
        /// contrast at 0.
        /// </summary>
        int _DecodingNumber= 1;
        HandyModule.DecodingType _DecodingType;
        #endregion
        #region X3
        bool _X3Enable= true;
        int _X3ProcessingTimeout= -1;
        int _X3ProcessingLevel= 5;
        #endregion
        #region X5
        bool _X5Enable= true;
        int _X5ProcessingTimeout;
        int _X5ProcessingLevel;
        int _X5Contrast_min;
        #endregion
        #region X6
        bool _X6Enable= true;
        int _X6ProcessingTimeout;
        int _X6ProcessingLevel;
        int _X6Contrast_min;
        #endregion
        public DecodingOptions()
        {
        }
        #region Basics
        [Category("Basics")]
        [Description("解码数量")]
        public int DecodingNumber
        {
            get { return _DecodingNumber; }
            set { _DecodingNumber = value; }
        }
        [Category("Basics")]
        [Description("解码类型")]
        public HandyModule.DecodingType DecodingType
        {
            get { return _DecodingType; }
            set { _DecodingType = value; }
        }
        #endregion
        #region X3
        [Category("X3 Engine")]
        [Description("启用状态")]
        public bool X3Enable
        {
            get { return _X3Enable; }
            set { _X3Enable = value; }
        }
        [Category("X3 Engine")]
        [Description("超时时间[ms]")]
        public int X3ProcessingTimeout
        {
            get { return _X3ProcessingTimeout; }
            set { _X3ProcessingTimeout = value; }
        }
        [Category("X3 Engine")]
        [Description("解码级别")]
        public int X3ProcessingLevel
        {
            get { return _X3ProcessingLevel; }
            set { _X3ProcessingLevel = value; }
        }
        #endregion
        #region X5
        [Category("X5 Engine")]
        [Description("启用状态")]
        public bool X5Enable
        {
            get { return _X5Enable; }
            set { _X5Enable = value; }
        }
        [Category("X5 Engine")]
        [Description("超时时间[ms]")]
        public int X5ProcessingTimeout
        {
            get { return _X5ProcessingTimeout; }
            set { _X5ProcessingTimeout = value; }
        }
        [Category("X5 Engine")]
        [Description("解码级别")]
        public int X5ProcessingLevel
        {
            get { return _X5ProcessingLevel; }
            set { _X5ProcessingLevel = value; }
        }
        [Category("X5 Engine")]
        [Description("对比度")]
        public int X5Contrast_min
        {
            get { return _X5Contrast_min; }
            set { _X5Contrast_min = value; }
        }
        #endregion
        #region X6
        [Category("X6 Engine")]
        [Description("启用状态")]
        public bool X6Enable
        {
            get { return _X6Enable; }
            set { _X6Enable = value; }
        }
        [Category("X6 Engine")]
        [Description("超时时间[ms]")]
        public int X6ProcessingTimeout
        {
            get { return _X6ProcessingTimeout; }
            set { _X6ProcessingTimeout = value; }
        }
        [Category("X6 Engine")]
        [Description("解码级别")]
        public int X6ProcessingLevel
        {
            get { return _X6ProcessingLevel; }
            set { _X6ProcessingLevel = value; }
        }
        [Category("X6 Engine")]
        [Description("对比度")]
        public int X6Contrast_min
        {
            get { return _X6Contrast_min; }
            set { _X6Contrast_min = value; }
        }
        #endregion
    }
    /// <summary>
    /// Sorts newest first. When x was written later than y, it returns -1, so x comes ahead. Equal
    /// times return 0, and Array.Sort is not stable, so such ties can come out in any order. A null
    /// FileInfo throws when its LastWriteTime is read.
    /// </summary>
    public class FileLastTimeComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            if (x.LastWriteTime > y.LastWriteTime)
                return -1;
            else if (x.LastWriteTime < y.LastWriteTime)
                return 1;
            return 0;
        }
    }
    public partial class DecodingSettings : Form
    {
        /// <summary>
        /// The client whose options field this dialog reads on opening and overwrites in
        /// ApplyOptions.
        /// </summary>
        readonly DecodingClient manager;
        string path;
        FileInfo[] dirInfo;
        int previousIndex;
        /// <summary>
        /// OK and Reset set this flag to true, and FormClosing sets it back to false. So after any
        /// close, including the one that OK starts, it reads false.
        /// </summary>
        bool PreviousBasedReset;
        private IContainer components = null;
        private Panel contentPanel;
        private Label titleLabel;
        private Label infoLabel;
        private PictureBox logoPictureBox;
        private PropertyGrid optionsGrid;
        private TextBox pathTextBox;
        private Button OKButton;
        private Button CloseButton;
        private Button ResetButton;
        private Button BrowseButton;
        public DecodingSettings(DecodingClient manager)
        {
            this.manager = manager;
            InitializeComponent();
            // The grid opens on the client's own options, a new set while it has none.
            optionsGrid.SelectedObject = manager.options ?? new DecodingOptions();
            // The grid edits the selected DecodingOptions in place, because it is a class. When
            // the client already had options, each change reaches the client at once, even if no
            // button applies it.
            this.FormClosing += (a, b) => { PreviousBasedReset = false; };
            this.OKButton.Click += (a, b) => { PreviousBasedReset = true; ApplyOptions(); Close(); };
            // The Close button applies the grid's object just as OK does. The FormClosing handler
            // only clears the flag and applies nothing.
            this.CloseButton.Click += (a, b) => { ApplyOptions(); Close(); };
            // Reset swaps in a new default object but leaves manager.options alone until OK or
            // Close applies it. Closing in any other way keeps the old instance, along with any
            // edits already made to it.
            this.ResetButton.Click += (a, b) => { PreviousBasedReset = true; optionsGrid.SelectedObject = new DecodingOptions(); };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        void ApplyOptions()
        {
            // Assigns the grid's object by reference, and the cast holds because every object put
            // in the grid here is a DecodingOptions. This step matters most when the grid holds a
            // new instance, which happens after Reset or when the client had no options.
            manager.options = (DecodingOptions)optionsGrid.SelectedObject;
        }
    }
    /// <summary>
    /// Engine settings live in private fields behind internal get and set methods, so only code in
    /// this assembly can change them. The OnMessagedEvent declared here can only be raised from
    /// inside this class, not by a subclass.
    /// </summary>
    public abstract class OCRDecodingBase
    {
        [Description("消息通知事件")]
        public event EventHandler<MessageEventArgs> OnMessagedEvent;
        protected bool workState;
        internal abstract bool Initialize();
        internal abstract void Dispose();
        DecodingType _DecodingType;
        public DecodingType DecodingType { get => _DecodingType; set => _DecodingType = value; }
        /// <summary>
        /// Does nothing in the base class; a subclass has to override it for errors to be reported.
        /// </summary>
        protected virtual void ErrorMessagedMethod(string message, Exception exception)
        {
        }
        #region Property
        int _ProcessingLevel;
        internal int GetLevel() { return _ProcessingLevel; }
        internal void SetLevel(int value) { _ProcessingLevel = value; }
        int _ProcessingTimeout;
        internal int GetTimeout() { return _ProcessingTimeout; }
        internal void SetTimeout(int value) { _ProcessingTimeout = value; }
        int _Contrast;
        internal int GetContrast() { return _Contrast; }
        internal void SetContrast(int value) { _Contrast = value; }
        int _Quality;
        internal int GetQuality() { return _Quality; }
        internal void SetQuality(int value) { _Quality = value; }
        #endregion

        internal abstract string[] DecodeBitmap(Bitmap bmp);
        /// <summary>
        /// This form also hands back an image through out, and an override must assign it on every
        /// path that returns.
        /// </summary>
        internal abstract string[] DecodeBitmap(Bitmap bmp, out Bitmap image);
    }
}
namespace DecodingEngines
{
    using HandyModule;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// An engine with an enabled flag and camera capture settings. As written, Initialize reports
    /// success and both DecodeBitmap forms return null, with the out image also null, so any caller
    /// has to handle a null result.
    /// </summary>
    class OcrEngine : OCRDecodingBase
    {
        bool enabled;
        internal bool GetEnabled() { return enabled; }
        internal void SetEnabled(bool value) { enabled = value; }
        /// <summary>
        /// Capture settings of a camera client: mode 1 takes one image a trigger, mode 2 takes
        /// CaptureCount images CaptureInterval ms apart; delay and timeout in ms.
        /// </summary>
        internal int CaptureMode { get; set; } = 1;
        /// <summary>
        /// The count of 1 fits mode 1's single image. Interval, delay and timeout start at 0.
        /// </summary>
        internal int CaptureCount { get; set; } = 1;
        internal int CaptureInterval { get; set; }
        internal int CaptureDelay { get; set; }
        internal int CaptureTimeout { get; set; }

        internal OcrEngine() { }
        internal override bool Initialize()
        {
            return true;
        }
        internal override void Dispose()
        {

        }
        internal override string[] DecodeBitmap(Bitmap bmp)
        {
            return null;
        }
        internal override string[] DecodeBitmap(Bitmap bmp, out Bitmap image)
        {
            image = null;
            return null;
        }
    }
}
