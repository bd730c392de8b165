/*
 * Drives a CameraBase for capture and reports finished images through OnCompleteEvent. Initialize
 * attaches the handlers. Each camera frame then passes through OnCameraReceived, which raises
 * OnReceivedEvent and a TriggerSingle message handled by OnCollectMessage and then
 * OnTriggerMessage, the second storing the frame. SoftTrigger fires the camera on a background
 * thread, once in capture mode 1 or CaptureCount times in mode 2, and the last shot is followed by
 * a TriggerMultiple message that hands over the burst. isTriggering and triggerThread are set by
 * that thread and read by the frame handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using NormeRix.Utility;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public class CameraWorker : ClientBase
	{
		/// <summary>
		/// Frames held until reported. The camera thread adds to the list and the trigger thread
		/// empties it, so adding, path stamping and the burst hand-over lock on it.
		/// </summary>
		private readonly List<CameraImage> images = new List<CameraImage>();

		private readonly List<CameraData> cameraDataList = new List<CameraData>();

		private Thread triggerThread;

		private string timeStamp;

		/// <summary>
		/// Set by the trigger thread for its whole run. It is cleared at the end of that run, or by
		/// AddImage when no thread is left.
		/// </summary>
		private bool isTriggering;

		public event EventHandler<CameraCompleteEventArgs> OnCompleteEvent;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CameraWorker(string filePath, string cameraName) : base(filePath, cameraName)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RegisterEvents()
		{
			this.camera.OnReceivedEvent += this.OnCameraReceived;
			// OnCollectMessage is added before OnTriggerMessage, so for each TriggerSingle message
			// it checks the image list before the new frame has been stored.
			this.OnMessagedEvent += this.OnCollectMessage;
			this.OnMessagedEvent += this.OnTriggerMessage;
			this.camera.OnChangedEvent += this.OnCameraChanged;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCollectMessage(object sender, MessageEventArgs e)
		{
			// Handles single-trigger frames only. Mode 1 completes at once. Mode 2 completes once
			// at least two images are held. The frame itself is added by OnTriggerMessage.
			if (e.EventType != EventTypeEnum.TriggerSingle)
			{
				return;
			}
			// The count checked here excludes the current frame. In mode 2, a frame arriving with
			// one image held sees a count of 1 and does nothing. Other modes do nothing here.
			int captureMode = base.captureSettings.CaptureMode;
			if (captureMode != 1)
			{
				if (captureMode == 2)
				{
					if (this.images.Count >= 2)
					{
						this.TriggerComplete();
					}
				}
			}
			else
			{
				this.TriggerComplete();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCameraReceived(object sender, CameraReceiveEventArgs e)
		{
			// Passes the frame to the client's own subscribers, such as a settings form, before
			// the message handlers store it.
			this.OnReceivedMethod(sender, e);
			// Each frame from the camera is also handed on as a single-trigger message, which the
			// two collectors below take.
			base.OnMessagedMethod(this, new MessageEventArgs(EventTypeEnum.TriggerSingle, e.Image));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTriggerMessage(object sender, MessageEventArgs e)
		{
			// A single frame is stored and reported. A multiple trigger hands over every held
			// image and clears the list so the next burst starts empty; the camera thread adds
			// frames meanwhile, so the list is locked.
			switch (e.EventType)
			{
			case EventTypeEnum.TriggerSingle:
				// A message that is not a Bitmap throws InvalidCastException here; a null message
				// stores an image with no bitmap.
				this.AddImage(new CameraImage
				{
					Image = (Bitmap)e.Message
				});
				break;
			case EventTypeEnum.TriggerMultiple:
				CameraImage[] burst;
				lock (this.images)
				{
					burst = this.images.ToArray();
					this.images.Clear();
				}
				// Subscribers get an array copy, so clearing the list does not change what they
				// received; frames arriving after this start the next list.
				this.OnCompleteEvent?.Invoke(this, new CameraCompleteEventArgs(burst));
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCameraChanged(object sender, CameraChangeEventArgs e)
		{
			// Change events reach the client's subscribers only during a soft-trigger run and are
			// dropped otherwise.
			if (this.isTriggering)
			{
				this.OnChangedMethod(sender, e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddImage(CameraImage image)
		{
			lock (this.images)
			{
				this.images.Add(image);
			}
			// A trigger state left without its thread (one Dispose aborted) is cleared so
			// TriggerComplete below is not suppressed; a running trigger thread ends its own.
			if (this.isTriggering)
			{
				if (this.triggerThread == null)
				{
					this.isTriggering = false;
					this.triggerThread = null;
				}
			}
			// The stamp has one-second resolution. Every held image is given filePath + "/Image_"
			// + the latest stamp, so frames within one second share a path.
			this.timeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
			lock (this.images)
			{
				this.images.ForEach(delegate(CameraImage x)
				{
					x.FilePath = base.filePath + "/Image_" + this.timeStamp;
				});
			}
			// Outside a trigger run this reports the frame just added and clears the list; during
			// a run it returns early and the frame waits for the burst.
			this.TriggerComplete();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Initialize()
		{
			if (base.camera == null)
			{
				return false;
			}
			this.RegisterEvents();
			base.camera.Initialize();
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Dispose()
		{
			// The camera is disposed first and the trigger thread second. An aborted thread never
			// reaches its last two lines, so triggerThread is cleared here, while isTriggering can
			// stay set until AddImage clears it.
			if (base.camera != null)
			{
				this.camera.Dispose();
			}
			if (this.triggerThread != null)
			{
				this.triggerThread.Abort();
				this.triggerThread.Join();
				this.triggerThread = null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Start()
		{
			if (base.camera == null)
			{
				return false;
			}
			base.camera.Start();
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Stop()
		{
			if (base.camera == null)
			{
				return false;
			}
			base.camera.Stop();
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TriggerComplete()
		{
			// Suppressed while a trigger thread is active. Only the newest image is reported, and
			// the held images are then let go.
			if (this.isTriggering)
			{
				return;
			}
			if (this.images.Count > 0)
			{
				// With three held images, only images[2] is passed on; Clear then drops all three.
				this.OnCompleteEvent?.Invoke(this, new CameraCompleteEventArgs(this.images[this.images.Count - 1]));
				this.images.Clear();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SoftTrigger()
		{
			if (base.camera == null)
			{
				return false;
			}
			// Restarted on every call, even when a run is already in progress and no new one
			// starts.
			if (base.elapsedWatch.IsRunning)
			{
				base.elapsedWatch.Restart();
			}
			else
			{
				base.elapsedWatch.Start();
			}
			// Only one run at a time: while triggerThread is set, the call starts nothing yet
			// still returns true. isTriggering is set inside the thread, so it stays false briefly
			// after Start.
			if (this.triggerThread == null)
			{
				this.triggerThread = new Thread(delegate()
				{
					this.isTriggering = true;
					int captureMode = base.captureSettings.CaptureMode;
					// Capture modes other than 1 and 2 fire nothing, and the thread ends at once.
					if (captureMode != 1)
					{
						if (captureMode == 2)
						{
							int captureCount = base.captureSettings.CaptureCount;
							// For example, CaptureCount 3 and CaptureInterval 100 fire at about 0,
							// 100 and 200 ms, and TriggerMultiple is sent on this thread right
							// after the third camera.SoftTrigger returns. A count of 0 or less
							// fires nothing and sends no message.
							for (int i = 0; i < captureCount; i++)
							{
								base.camera.SoftTrigger();
								if (i == captureCount - 1)
								{
									base.OnMessagedMethod(this, new MessageEventArgs(EventTypeEnum.TriggerMultiple, null));
								}
								else
								{
									Thread.Sleep(base.captureSettings.CaptureInterval);
								}
							}
						}
					}
					else
					{
						base.camera.SoftTrigger();
					}
					this.isTriggering = false;
					this.triggerThread = null;
				});
				this.triggerThread.Start();
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool LoadSetting()
		{
			// Settings live at filePath combined with cameraName. A successful load replaces
			// options and writes them straight back, while a failed load keeps the current
			// options; both return true.
			if (base.settingsFile.Load(Path.Combine(base.filePath, base.cameraName)))
			{
				base.options = base.settingsFile.GetResult();
				this.SaveSetting();
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SaveSetting()
		{
			base.settingsFile.Save(Path.Combine(base.filePath, base.cameraName), base.options);
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool DefaultSetting()
		{
			if (base.camera == null)
			{
				return false;
			}
			base.camera.DefaultSetting();
			// After the camera resets itself, options are refilled from its info so the grid shows
			// the camera's values.
			base.options.updateStructByCameraInfo(base.camera.GetCameraInfo());
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OptionSettings()
		{
			CameraSelect cameraSelect = new CameraSelect(base.cameraName);
			// Settings are reloaded only when the dialog was confirmed and the chosen CameraInfo
			// opened a camera for this worker.
			if (cameraSelect.ShowDialog() == true)
			{
				CameraInfo cameraInfo = cameraSelect.CameraInfo;
				if (cameraInfo != null && cameraInfo.OpenCameraByCameraSelect(this))
				{
					this.LoadSetting();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void GetParameter()
		{
			if (base.camera == null)
			{
				return;
			}
			base.options.updateStructByCameraInfo(base.camera.GetCameraInfo());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetParameter()
		{
			if (base.camera == null)
			{
				return;
			}
			if (base.camera.Connected == false)
			{
				return;
			}
			// Any trigger value other than Off turns triggering on. Any signal value other than
			// Hardware means software.
			base.camera.TriggerMode = ((base.options.TriggerMode == TriggerMode.Off) ? TriggerMode.Off : TriggerMode.On);
			base.camera.TriggerSignalMode = ((base.options.TriggerSignalMode == TriggerSignalMode.Hardware) ? TriggerSignalMode.Hardware : TriggerSignalMode.Software);
			base.camera.GammaValue = base.options.GammaValue;
			base.camera.OpenGamma = base.options.OpenGamma;
			base.camera.GainAuto = base.options.GainAuto;
			base.camera.Gain = base.options.Gain;
			base.camera.BlueHundredGain = base.options.BlueHundredGain;
			base.camera.GreenHundredGain = base.options.GreenHundredGain;
			base.camera.RedHundredGain = base.options.RedHundredGain;
			base.camera.OpenBalancedRatio = base.options.OpenBalancedRatio;
			base.camera.BlueGain = base.options.BlueGain;
			base.camera.GreenGain = base.options.GreenGain;
			base.camera.RedGain = base.options.RedGain;
			// Any value other than Off selects timed exposure.
			base.camera.ExposureMode = ((base.options.ExposureMode == ExposureMode.Off) ? ExposureMode.Off : ExposureMode.Timed);
			base.camera.ExposureTime = base.options.ExposureTime;
			base.camera.BalanceWhiteOnce();
			base.imageAdjustment.GetAdjustValues()[0] = base.options.Saturation;
			base.imageAdjustment.GetAdjustValues()[1] = base.options.Contrast;
			ImageSharpnessKernels point = base.imageAdjustment.GetSharpnessKernel();
			ImageSharpnessKernels imageSharpnessKernels = base.imageAdjustment.GetSharpnessKernel();
			// PointKernel values outside 1–3 and SharpnessKernel values outside 1–5 keep the
			// kernel the adjuster already has. For example, SharpnessKernel 4 selects Kernel3, and
			// SetKernelAttr takes the sharpness kernel first and the point kernel second.
			switch (base.options.PointKernel)
			{
			case 1:
				point = ImageSharpnessKernels.Default;
				break;
			case 2:
				point = ImageSharpnessKernels.Kernel1;
				break;
			case 3:
				point = ImageSharpnessKernels.Kernel2;
				break;
			}
			switch (base.options.SharpnessKernel)
			{
			case 1:
				imageSharpnessKernels = ImageSharpnessKernels.Default;
				break;
			case 2:
				imageSharpnessKernels = ImageSharpnessKernels.Kernel1;
				break;
			case 3:
				imageSharpnessKernels = ImageSharpnessKernels.Kernel2;
				break;
			case 4:
				imageSharpnessKernels = ImageSharpnessKernels.Kernel3;
				break;
			case 5:
				imageSharpnessKernels = ImageSharpnessKernels.Kernel4;
				break;
			}
			base.imageAdjustment.SetKernelAttr(imageSharpnessKernels, point);
			base.camera.Width = base.options.Width;
			base.camera.Height = base.options.Height;
			// Capture mode and counts take effect on the next SoftTrigger, which reads them from
			// captureSettings.
			base.captureSettings.CaptureMode = base.options.CaptureMode;
			base.captureSettings.CaptureInterval = base.options.CaptureInterval;
			base.captureSettings.CaptureCount = base.options.CaptureCount;
			base.captureSettings.CaptureDelay = base.options.CaptureDelay;
			base.captureSettings.CaptureTimeout = base.options.CaptureTimeout;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Setting()
		{
			if (base.camera == null)
			{
				return;
			}
			CameraSettings cameraSettings = new CameraSettings(this);
			// ShowDialog blocks until the form closes. The Close call after it is on a form that
			// is already closed; Dispose lets this worker drop the form.
			cameraSettings.ShowDialog();
			cameraSettings.Close();
			cameraSettings.Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CameraWorker()
		{
			LicenseManager.Validate(typeof(CameraWorker));
		}
	}
}
