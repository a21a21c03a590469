/*
 * While started, samples the frame rate in quarter-second windows and reports each sample plus the
 * running average to analytics; StartCount clears all totals.
 */
using Valdalia.Analytics;
using UnityEngine;
using Zenject;

namespace Valdalia
{
	public class FpsCounter : IFpsCounter, ITickable
	{
		private const float UpdateRate = 4f;

		private readonly IAnalyticStatistics analyticStatistics;

		private bool isStarted;
		private int framesCount;
		private float deltaTime;
		private int totalFps;
		private int totalTimesCount;

		public FpsCounter(IAnalyticStatistics analyticStatistics)
		{
			this.analyticStatistics = analyticStatistics;
		}

		public void Tick()
		{
			if (isStarted)
			{
				CalculateFPS();
			}
		}

		public void StartCount()
		{
			isStarted = true;
			ResetValues();
		}

		public void StopCount()
		{
			isStarted = false;
		}

		private void CalculateFPS()
		{
			framesCount++;
			deltaTime += Time.deltaTime;
			var rateInSeconds = 1f / UpdateRate;
			// The window is 1 / 4 = 0.25 s. For example, 16 frames over 0.26 s gives (int)61.5 =
			// 61 fps.
			if (deltaTime > rateInSeconds)
			{
				var fps = (int)(framesCount / deltaTime);
				totalFps += fps;
				totalTimesCount++;

				analyticStatistics.SetAverageFps(GetAverageFps());
				analyticStatistics.SetMinFps(fps);
				// The same sample is passed to both the minimum and the maximum setter.
				analyticStatistics.SetMaxFps(fps);

				// Subtracting the window instead of zeroing it carries the 0.01 s overshoot from
				// the example into the next window.
				deltaTime -= rateInSeconds;
				framesCount = 0;
			}
		}

		private int GetAverageFps()
		{
			if (totalTimesCount != 0)
			{
				return totalFps / totalTimesCount;
			}

			return 0;
		}

		private void ResetValues()
		{
			framesCount = 0;
			deltaTime = 0;
			totalFps = 0;
			totalTimesCount = 0;
		}
	}
}
