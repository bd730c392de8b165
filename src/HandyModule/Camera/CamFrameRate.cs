using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public class CamFrameRate
	{
		/// <summary>
		/// Guards all counters, since frames arrive on camera threads while the UI timer reads
		/// them.
		/// </summary>
		private readonly object lockObject = new object();

		private Stopwatch stopwatch = new Stopwatch();

		private ulong totalFrames;

		private ulong frameCount;

		private double fps;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CamFrameRate()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void IncreaseFrameNum()
		{
			object syncRoot = this.lockObject;
			ulong num;
			lock (syncRoot)
			{
				// totalFrames is never reset. frameCount counts only the current measuring window.
				num = this.totalFrames + 1UL;
				this.totalFrames = num;
				num = this.frameCount + 1UL;
				this.frameCount = num;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateFps()
		{
			object syncRoot = this.lockObject;
			double num;
			lock (syncRoot)
			{
				// The first call only starts the watch. Later calls recompute once at least 1 s
				// has passed, e.g. 57 frames in 1.9 s gives 30 fps, then start a new window.
				if (this.stopwatch.IsRunning)
				{
					num = (double)this.stopwatch.ElapsedMilliseconds / 1000.0;
					if (num >= 1.0)
					{
						// The value is rounded to two places. It stays at the last value,
						// initially 0, until a window completes.
						this.fps = Math.Round((double)this.frameCount / num, 2);
						this.frameCount = 0UL;
						this.stopwatch.Reset();
						this.stopwatch.Start();
					}
				}
				else
				{
					this.stopwatch.Start();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double CurrentFps()
		{
			object syncRoot = this.lockObject;
			double currentFps;
			lock (syncRoot)
			{
				currentFps = this.fps;
			}
			return currentFps;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ulong TotalFrameCount()
		{
			object syncRoot = this.lockObject;
			ulong total;
			lock (syncRoot)
			{
				total = this.totalFrames;
			}
			return total;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CamFrameRate()
		{
			LicenseManager.Validate(typeof(CamFrameRate));
		}
	}
}
