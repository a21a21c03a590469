using System.Diagnostics;
using System.Threading;

namespace Tests
{
    internal static class EngineSteps
    {
        /// <summary>
        /// Steps frames of simulated time, with real time between them for the meta server's answers, until done; fails
        /// after 30 seconds, with the state if one is given.
        /// </summary>
        public static void StepUntil(Func<bool> done, Func<string> state = null)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), state?.Invoke());
                EngineLoop.Step();
                Thread.Sleep(1);
            }
        }
    }
}
