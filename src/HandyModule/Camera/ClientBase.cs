/*
 * Base for camera clients. The constructor builds the per-client helpers and settings, the camera
 * is attached later, and subclasses implement the lifecycle and settings operations against them.
 * Four events carry CameraReceive, CameraDecoding, Message and CameraChange arguments to
 * subscribers; each is raised through its matching method, which does nothing when no handler is
 * attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public abstract class ClientBase : IDisposable
	{
		/// <summary>
		/// filePath and cameraName together locate the settings file, which CameraWorker builds as
		/// Path.Combine(filePath, cameraName).
		/// </summary>
		internal readonly string filePath;

		internal readonly string cameraName;

		/// <summary>
		/// Not readonly: LoadSetting replaces the object, so anything holding the earlier
		/// reference, such as a property grid already showing it, keeps editing the old one.
		/// </summary>
		internal CameraOptions options;

		/// <summary>
		/// Holds capture mode, count and interval; SetParameter writes them and CameraWorker's
		/// trigger thread reads them.
		/// </summary>
		internal readonly DecodingEngines.OcrEngine captureSettings;

		internal readonly SoftekDecoding.SoftekOcrDecoder settingsFile;

		internal readonly OpenCvDecoding.OpenCvOcrDecoder imageAdjustment;

		internal readonly Stopwatch elapsedWatch;

		/// <summary>
		/// This field may be null. Subclass operations check it and return false or do nothing,
		/// but OptionSettings, which gives the client its camera.
		/// </summary>
		internal CameraBase camera;

		public abstract bool Initialize();

		public abstract void Dispose();

		public abstract bool Start();

		public abstract bool Stop();

		public abstract bool SoftTrigger();

		public abstract bool LoadSetting();

		public abstract bool SaveSetting();

		public abstract bool DefaultSetting();

		public abstract void OptionSettings();

		public abstract void GetParameter();

		public abstract void SetParameter();

		public abstract void Setting();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ClientBase(string filePath, string cameraName)
		{
			this.filePath = filePath;
			this.cameraName = cameraName;
			this.options = new CameraOptions();
			this.captureSettings = new DecodingEngines.OcrEngine();
			this.settingsFile = new SoftekDecoding.SoftekOcrDecoder();
			this.imageAdjustment = new OpenCvDecoding.OpenCvOcrDecoder();
			this.elapsedWatch = new Stopwatch();
		}

		public event EventHandler<CameraReceiveEventArgs> OnReceivedEvent;

		public event EventHandler<CameraDecodingEventArgs> OnDecodingEvent;

		public event EventHandler<MessageEventArgs> OnMessagedEvent;

		public event EventHandler<CameraChangeEventArgs> OnChangedEvent;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetFilePath()
		{
			return this.filePath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetCameraName()
		{
			return this.cameraName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnReceivedMethod(object sender, CameraReceiveEventArgs args)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the null check and the call cannot make the call fail.
			EventHandler<CameraReceiveEventArgs> onReceivedEvent = this.OnReceivedEvent;
			if (onReceivedEvent == null)
			{
				return;
			}
			onReceivedEvent(sender, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnDecodingMethod(object sender, CameraDecodingEventArgs args)
		{
			EventHandler<CameraDecodingEventArgs> onDecodingEvent = this.OnDecodingEvent;
			if (onDecodingEvent == null)
			{
				return;
			}
			onDecodingEvent(sender, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnMessagedMethod(object sender, MessageEventArgs args)
		{
			EventHandler<MessageEventArgs> onMessagedEvent = this.OnMessagedEvent;
			if (onMessagedEvent == null)
			{
				return;
			}
			onMessagedEvent(sender, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnChangedMethod(object sender, CameraChangeEventArgs args)
		{
			EventHandler<CameraChangeEventArgs> onChangedEvent = this.OnChangedEvent;
			if (onChangedEvent == null)
			{
				return;
			}
			onChangedEvent(sender, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ClientBase()
		{
			// LicenseManager.Validate throws a LicenseException when no valid license is granted;
			// the type's first use then fails with a TypeInitializationException.
			LicenseManager.Validate(typeof(ClientBase));
		}
	}
}
