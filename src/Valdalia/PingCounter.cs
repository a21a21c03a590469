/*
 * While counting, reads the server connection's ping once per second, adds it to a running total,
 * and reports the sample and the average to analytics; StartCounting clears all totals.
 */
using Valdalia.Analytics;
using UnityEngine;
using Zenject;

namespace Valdalia
{
	public class PingCounter : IPingCounter, ITickable
	{
		private const float AddPingDelay = 1f;
		private const float PingMultiplier = 1000f;

		private readonly IAnalyticStatistics analyticStatistics;

		private bool isCounting;
		private float pingTimer;
		private float totalPing;
		private int totalSecondsCounted;

		public PingCounter(IAnalyticStatistics analyticStatistics)
		{
			this.analyticStatistics = analyticStatistics;
		}

		public void Tick()
		{
			if (isCounting)
			{
				pingTimer += Time.deltaTime;
				// Resetting the timer to 0 instead of subtracting drops any overshoot past the
				// one-second mark.
				if (pingTimer >= AddPingDelay)
				{
					pingTimer = 0;
					// With no server connection the second passes without a sample, so the average
					// counts only the seconds that were sampled.
					if (CanGetPing())
					{
						var newPing = GetCurrentPing();
						totalPing += newPing;
						totalSecondsCounted++;
						analyticStatistics.SetAveragePing(GetAveragePing());
						analyticStatistics.SetMinPing(newPing);
						analyticStatistics.SetMaxPing(newPing);
					}
				}
			}
		}

		public void StartCounting()
		{
			isCounting = true;
			ResetAllValues();
		}

		public void StopCounting()
		{
			isCounting = false;
		}

		private bool CanGetPing()
		{
			return BoltNetwork.Server != null;
		}

		private float GetCurrentPing()
		{
			// PingNetwork is scaled by 1000, so 0.045 becomes 45.
			return BoltNetwork.Server.PingNetwork * PingMultiplier;
		}

		private float GetAveragePing()
		{
			if (totalSecondsCounted != 0)
			{
				return totalPing / totalSecondsCounted;
			}

			return 0;
		}

		private void ResetAllValues()
		{
			totalSecondsCounted = 0;
			totalPing = 0;
			pingTimer = 0;
		}
	}
}
