/*
 * Counts camera frames and turns the count into a frames-per-second figure. A capture thread calls
 * IncreaseFrameNum for each frame, a timer calls UpdateFps, and readers call CurrentFps and
 * TotalFrameCount, all under one lock.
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
	public class CamFrameRate
	{
		private readonly object lockObject = new object();

		private Stopwatch stopwatch = new Stopwatch();

		private ulong totalFrames;

		/// <summary>
		/// Frames in the current rate window; cleared each time a rate is taken, unlike
		/// totalFrames.
		/// </summary>
		private ulong frameCount;

		private double fps;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CamFrameRate()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void IncreaseFrameNum()
		{
			lock (this.lockObject)
			{
				this.totalFrames++;
				this.frameCount++;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateFps()
		{
			lock (this.lockObject)
			{
				if (this.stopwatch.IsRunning)
				{
					double seconds = this.stopwatch.ElapsedMilliseconds / 1000.0;
					// A rate is taken only once at least a second has passed: 50 frames over 1200
					// ms gives 50 / 1.2 = 41.666…, stored as 41.67. Until then, and on the call
					// that only starts the stopwatch, fps keeps its old value, which is 0 at
					// first.
					if (seconds >= 1.0)
					{
						this.fps = Math.Round(this.frameCount / seconds, 2);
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
			lock (this.lockObject)
			{
				return this.fps;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ulong TotalFrameCount()
		{
			lock (this.lockObject)
			{
				return this.totalFrames;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CamFrameRate()
		{
			LicenseManager.Validate(typeof(CamFrameRate));
		}
	}
}
