using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public class MindVision : CameraBase
	{
		protected int m_hCamera;

		protected IntPtr m_ImageBuffer;

		protected IntPtr m_ImageBufferSnapshot;

		protected int m_iDisplayedFrames;

		protected MVSDK.CAMERA_SNAP_PROC m_CaptureCallback;

		protected IntPtr m_iCaptureCallbackCtx;

		protected Thread m_tCaptureThread;

		protected bool m_bExitCaptureThread;

		protected IntPtr m_iSettingPageMsgCallbackCtx;

		/// <summary>
		/// Static, so the delegate stays reachable while native code may call it.
		/// </summary>
		protected static MVSDK.CAMERA_CONNECTION_STATUS_CALLBACK cameraStatusCallBack;

		/// <summary>
		/// The camera's parameters as this class last set or read them; UpdateCameraParameters
		/// pushes them to the SDK.
		/// </summary>
		protected CameraParameters m_tCameraInfo = new CameraParameters();

		protected bool m_bInitOldGammaValue;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MindVision()
		{
			// -1 marks that no handle has been opened.
			this.m_hCamera = -1;
			this.m_iDisplayedFrames = 0;
			this.m_bInitOldGammaValue = true;
			// Allocates an 8 MiB (8388608 bytes) unmanaged snapshot buffer. The GC does not free
			// it.
			this.m_ImageBufferSnapshot = Marshal.AllocHGlobal(8388608);
			this.m_CaptureCallback = null;
			this.m_iCaptureCallbackCtx = new IntPtr(-1);
			this.m_iSettingPageMsgCallbackCtx = new IntPtr(-1);
			this.m_tCaptureThread = null;
			this.m_bExitCaptureThread = false;
		}

		public override bool Connected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Always reports connected, so SetParameter never skips this camera.
				return true;
			}
		}

		public override double AnalogGain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_tCameraInfo.AnalogGain;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// For this one model with no reported range, gain is clamped to 4.0–5.99609375 and
				// snapped to steps of 0.03125. For example, 4.1 gives 131.2 steps, which rounds to
				// 131, giving 4.09375. Math.Round rounds halfway values to even.
				if (this.m_tCameraInfo.AnalogGainRange.Min == -1 && this.m_tCameraInfo.Model == "MV-U300-21GC 2019/11/15")
				{
					if (value < 4.0)
					{
						this.m_tCameraInfo.AnalogGain = 4.0;
					}
					else if (value > 5.99609375)
					{
						this.m_tCameraInfo.AnalogGain = 5.99609375;
					}
					else
					{
						this.m_tCameraInfo.AnalogGain = Math.Round(value / 0.03125) * 0.03125;
					}
				}
				else
				{
					this.m_tCameraInfo.AnalogGain = value;
				}
				// Every setter pushes the full parameter set, so setting several properties sends
				// several updates.
				this.UpdateCameraParameters();
			}
		}

		public override TriggerMode TriggerMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_tCameraInfo.TriggerMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.m_tCameraInfo.TriggerMode = value;
				this.UpdateCameraParameters();
			}
		}

		public override TriggerSignalMode TriggerSignalMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_tCameraInfo.TriggerSignalMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.m_tCameraInfo.TriggerSignalMode = value;
				this.UpdateCameraParameters();
			}
		}

		public override ExposureMode ExposureMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_tCameraInfo.ExposureMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only Timed and Off are accepted. Any other mode falls back to Timed.
				this.m_tCameraInfo.ExposureMode = ((value == ExposureMode.Timed || value == ExposureMode.Off) ? value : ExposureMode.Timed);
				this.UpdateCameraParameters();
			}
		}

		public override double ExposureTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_tCameraInfo.ExposureTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.m_tCameraInfo.ExposureTime = value;
				this.UpdateCameraParameters();
			}
		}

		/// <summary>
		/// Takes the camera's frames until m_bExitCaptureThread is set: each is converted into
		/// m_ImageBuffer, the SDK's buffer released, and a copy handed on as a Bitmap.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CaptureThreadProc()
		{
			while (!this.m_bExitCaptureThread)
			{
				// Waits up to 500 ms for a frame, so the exit flag is seen soon after it is set.
				if (MVSDK.CameraGetImageBuffer(this.m_hCamera, out int width, out int height, out IntPtr rawBuffer, 500) != MVSDK.CAMERA_STATUS_SUCCESS)
				{
					continue;
				}
				int status = MVSDK.CameraImageProcess(this.m_hCamera, rawBuffer, this.m_ImageBuffer, width, height);
				MVSDK.CameraReleaseImageBuffer(this.m_hCamera, rawBuffer);
				if (status != MVSDK.CAMERA_STATUS_SUCCESS)
				{
					continue;
				}
				// m_ImageBuffer is reused for the next frame, so the Bitmap handed on is a copy.
				using (Bitmap frame = new Bitmap(width, height, width * 4, PixelFormat.Format32bppRgb, this.m_ImageBuffer))
				{
					this.ImageReceivedMethod(new Bitmap(frame));
				}
				this.m_iDisplayedFrames++;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SettingPageMessageCallback(int hCamera, uint msg, uint param, IntPtr context)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Loading()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Open(CameraInfo camera)
		{
			// The connection is opened only when the base Open returns false, and the result is
			// then whether it succeeded; the settings page is shown once it has the handle.
			if (base.Open(camera) == false)
			{
				if (!this.Connection())
				{
					return false;
				}
				this.Setting();
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Close()
		{
			// Disconnects before releasing, and only if the base close succeeded.
			if (base.Close() == false)
			{
				return false;
			}
			this.Disconnection();
			this.Release();
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Start()
		{
			return MVSDK.CameraPlay(this.m_hCamera) == MVSDK.CAMERA_STATUS_SUCCESS;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Stop()
		{
			return MVSDK.CameraPause(this.m_hCamera) == MVSDK.CAMERA_STATUS_SUCCESS;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Setting()
		{
			// Passes the stored handle. Before any open, this is still -1.
			MVSDK.CameraShowSettingPage(this.m_hCamera, 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool DefaultSetting()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool LoadSetting()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SaveSetting()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SoftTrigger()
		{
			return MVSDK.CameraSoftTrigger(this.m_hCamera) == MVSDK.CAMERA_STATUS_SUCCESS;
		}

		/// <summary>
		/// Opens the camera of the serial number that Open kept, makes the image buffer for its
		/// largest frame and starts the capture thread; a failure is reported with the SDK's
		/// status and leaves no handle.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool Connection()
		{
			int status = MVSDK.CameraInit(base.Sn, out this.m_hCamera);
			if (status != MVSDK.CAMERA_STATUS_SUCCESS)
			{
				this.m_hCamera = -1;
				this.ErrorMessagedMethod($"相机连接失败，状态：{status}", null);
				return false;
			}
			this.UpdateCameraParameters();
			MVSDK.CameraGetMaxImageSize(this.m_hCamera, out int maxWidth, out int maxHeight);
			base.Width = maxWidth;
			base.Height = maxHeight;
			this.m_ImageBuffer = Marshal.AllocHGlobal(maxWidth * maxHeight * 4);
			this.m_bExitCaptureThread = false;
			this.m_tCaptureThread = new Thread(this.CaptureThreadProc) { IsBackground = true };
			this.m_tCaptureThread.Start();
			this.StatusChangedMethod(status, "相机已连接");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void Disconnection()
		{
			// The capture thread ends before the camera it reads is uninitialised.
			if (this.m_tCaptureThread != null)
			{
				this.m_bExitCaptureThread = true;
				this.m_tCaptureThread.Join();
				this.m_tCaptureThread = null;
			}
			if (this.m_hCamera != -1)
			{
				MVSDK.CameraUnInit(this.m_hCamera);
				this.m_hCamera = -1;
			}
		}

		/// <summary>
		/// Frees the unmanaged image buffers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void Release()
		{
			if (this.m_ImageBuffer != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(this.m_ImageBuffer);
				this.m_ImageBuffer = IntPtr.Zero;
			}
			if (this.m_ImageBufferSnapshot != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(this.m_ImageBufferSnapshot);
				this.m_ImageBufferSnapshot = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Pushes trigger mode (0 continuous, 1 software, 2 hardware), exposure time and analog
		/// gain to the SDK.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void UpdateCameraParameters()
		{
			int triggerMode = this.m_tCameraInfo.TriggerMode == TriggerMode.Off ? 0 : (this.m_tCameraInfo.TriggerSignalMode == TriggerSignalMode.Software ? 1 : 2);
			MVSDK.CameraSetTriggerMode(this.m_hCamera, triggerMode);
			MVSDK.CameraSetExposureTime(this.m_hCamera, this.m_tCameraInfo.ExposureTime);
			MVSDK.CameraSetAnalogGain(this.m_hCamera, this.m_tCameraInfo.AnalogGain);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static MindVision()
		{
			LicenseManager.Validate(typeof(MindVision));
		}
	}
}
