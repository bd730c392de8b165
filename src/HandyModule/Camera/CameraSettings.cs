/*
 * Shows a camera client's options in a property grid beside a live preview and a status box. Each
 * grid edit calls the client's SetParameter, which pushes every option to the camera. Frames
 * raised by the client feed a CamFrameRate on the camera thread, while a 1 ms timer on the UI
 * thread reads it and rewrites the status text, so that counter is the state the two threads
 * share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public class CameraSettings : Form
	{
		private readonly ClientBase client;

		private readonly CamFrameRate frameRate;

		private IContainer components;

		private Panel panelPreview;

		private PictureBox pictureBoxPreview;

		private TextBox textBoxStatus;

		private Button buttonClose;

		private PropertyGrid propertyGrid;

		private global::System.Windows.Forms.Timer timerStatus;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CameraSettings(ClientBase client)
		{
			this.InitializeComponent();
			this.frameRate = new CamFrameRate();
			this.client = client;
			// Subscribes until the form is disposed. Received triggers drive the frame counter
			// shown in the status box.
			this.client.OnReceivedEvent += this.Client_OnReceivedEvent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Client_OnReceivedEvent(object sender, CameraReceiveEventArgs e)
		{
			switch (e.EventType)
			{
			case EventTypeEnum.TriggerSingle:
			case EventTypeEnum.TriggerMultiple:
				// Frames are counted and shown in the preview only while the status timer runs,
				// which is from Load until the form is hidden; the frame comes on the camera's
				// capture thread, so the preview is set on the form's own thread.
				if (this.timerStatus.Enabled)
				{
					this.frameRate.IncreaseFrameNum();
					base.BeginInvoke(new Action(() => this.pictureBoxPreview.Image = e.Image));
				}
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CameraSettings_Load(object sender, EventArgs e)
		{
			// The grid edits this options object directly, so changes land in the client before
			// SetParameter sends them on.
			this.propertyGrid.SelectedObject = this.client.options;
			this.timerStatus.Enabled = true;
			this.textBoxStatus.Text = $"当前分辨率：{this.client.camera.GetCameraInfo().Width}X{this.client.camera.GetCameraInfo().Height}\r\n";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CameraSettings_FormClosed(object sender, FormClosedEventArgs e)
		{
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CameraSettings_VisibleChanged(object sender, EventArgs e)
		{
			// Hiding the form detaches the grid and stops the timer, so no edits reach the client
			// after that; showing it keeps what Load set.
			if (base.Visible)
			{
				return;
			}
			this.propertyGrid.SelectedObject = null;
			this.timerStatus.Enabled = false;
			this.propertyGrid.Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			// Runs after every single property change and resends the whole option set, not just
			// the changed value.
			this.client.SetParameter();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TimerStatus_Tick(object sender, EventArgs e)
		{
			// UpdateFps runs on every tick but recomputes only after a second has passed, so the
			// shown rate changes at most once per second.
			this.frameRate.UpdateFps();
			double fps = this.frameRate.CurrentFps();
			// CameraWorker restarts elapsedWatch on each SoftTrigger, so this is the time since
			// the last trigger; for example, 3456 ms shows as 3.46.
			double seconds = this.client.elapsedWatch.ElapsedMilliseconds / 1000.0;
			this.textBoxStatus.Text = $"当前分辨率：{this.client.camera.GetCameraInfo().Width}X{this.client.camera.GetCameraInfo().Height}\r\n当前帧率：{fps}帧/秒\r\n总张数：{this.frameRate.TotalFrameCount()}张\r\n积分值：{this.client.imageAdjustment.GetIntegralTime()} ms\r\n总时间：{string.Format("{0:F2}", seconds)}秒\r\n";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				// After this, frames raised by the client no longer reach this form.
				this.client.OnReceivedEvent -= this.Client_OnReceivedEvent;
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The preview picture box and the bordered panel share one rectangle, and the picture box,
		/// added first, sits on top. The close button's Cancel DialogResult closes the form when it
		/// is shown modally. The 1 ms interval sets how often the status text is rebuilt.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.panelPreview = new global::System.Windows.Forms.Panel();
			this.pictureBoxPreview = new global::System.Windows.Forms.PictureBox();
			this.buttonClose = new global::System.Windows.Forms.Button();
			this.propertyGrid = new global::System.Windows.Forms.PropertyGrid();
			this.textBoxStatus = new global::System.Windows.Forms.TextBox();
			this.timerStatus = new global::System.Windows.Forms.Timer(this.components);
			base.SuspendLayout();
			this.panelPreview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreview.Location = new Point(8, 32);
			this.panelPreview.Size = new global::System.Drawing.Size(360, 280);
			this.pictureBoxPreview.BackColor = global::System.Drawing.Color.Black;
			this.pictureBoxPreview.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.Location = new Point(8, 32);
			this.pictureBoxPreview.Size = new global::System.Drawing.Size(360, 280);
			this.pictureBoxPreview.TabStop = false;
			this.buttonClose.Location = new Point(216, 328);
			this.buttonClose.Size = new global::System.Drawing.Size(152, 40);
			this.buttonClose.Text = "关闭设置";
			this.buttonClose.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.Location = new Point(384, 8);
			this.propertyGrid.Size = new global::System.Drawing.Size(344, 360);
			this.textBoxStatus.Location = new Point(8, 328);
			this.textBoxStatus.Size = new global::System.Drawing.Size(208, 40);
			this.timerStatus.Interval = 1;
			base.ClientSize = new global::System.Drawing.Size(734, 376);
			base.Controls.Add(this.pictureBoxPreview);
			base.Controls.Add(this.panelPreview);
			base.Controls.Add(this.propertyGrid);
			base.Controls.Add(this.textBoxStatus);
			base.Controls.Add(this.buttonClose);
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Text = "CameraSetting";
			base.Load += this.CameraSettings_Load;
			base.FormClosed += this.CameraSettings_FormClosed;
			base.VisibleChanged += this.CameraSettings_VisibleChanged;
			this.propertyGrid.PropertyValueChanged += this.PropertyGrid_PropertyValueChanged;
			this.timerStatus.Tick += this.TimerStatus_Tick;
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CameraSettings()
		{
			LicenseManager.Validate(typeof(CameraSettings));
		}
	}
}
