// Stand-in for the Unity engine: EngineLoop, the control entry that resets the engine and runs its frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
        private static LoopContext Context = new LoopContext();
        private static float s_fixedAccumulator;

        /// <summary>True once Application.Quit was called; the loop stops after that frame.</summary>
        internal static bool Quitting { get; set; }

        /// <summary>Resets all engine state: scene objects, time, loaded assets, saved-prefs cache, input.</summary>
        public static void Setup(string resourcesPath, string persistentDataPath)
        {
            Lifecycle.Reset();
            Coroutines.Reset();
            Physics2D.Reset();
            Resources.Reset(resourcesPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reset();
            Device.BeginFrame();
            Camera.Cameras.Clear();
            Playables.PlayableDirector.Reset();
            Context = new LoopContext();
            while (Posted.TryDequeue(out _))
            {
            }
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.UnscaledTime = Time.FixedTime = 0f;
            Time.frameCount = 0;
            s_fixedAccumulator = 0f;
            Quitting = false;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        /// <summary>Runs an action on the loop's thread at the start of the next frame; callable from any thread.</summary>
        public static void Post(Action action) => Posted.Enqueue(action);

        /// <summary>Runs frames of simulated time.</summary>
        public static void Step(int frames = 1, float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            for (int i = 0; i < frames && !Quitting; i++) Frame(deltaTime);
        }

        /// <summary>Runs frames in real time at about 60 per second until Application.Quit.</summary>
        public static void RunRealTime()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            var clock = Stopwatch.StartNew();
            double last = 0;
            while (!Quitting)
            {
                double now = clock.Elapsed.TotalSeconds;
                Frame((float)Math.Min(now - last, 1.0 / 3.0));
                last = now;
                double wait = 1.0 / 60.0 - (clock.Elapsed.TotalSeconds - now);
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        private static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.UnscaledTime += dt;
            float frameTime = Time.time + dt;
            Time.time = frameTime;
            Time.deltaTime = dt;
            Device.BeginFrame();
            while (Posted.TryDequeue(out var action)) Run(action);
            Lifecycle.StartPending();

            s_fixedAccumulator += dt;
            while (s_fixedAccumulator >= Time.fixedDeltaTime)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.FixedTime += Time.fixedDeltaTime;
                Time.time = Time.FixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Lifecycle.Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }

            Time.time = frameTime;
            Time.deltaTime = dt;
            Lifecycle.Broadcast("Update");
            Coroutines.Resume();
            Playables.PlayableDirector.Advance(dt);
            Lifecycle.Broadcast("LateUpdate");
            Lifecycle.DestroyPending();
            if (Quitting) Lifecycle.BroadcastAll("OnApplicationQuit");
        }

        /// <summary>
        /// The loop thread's synchronization context, as Unity's main thread has one: an await resumes in the next frame,
        /// unless Setup has ended its world meanwhile (a new world gets a new context).
        /// </summary>
        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => EngineLoop.Post(() =>
            {
                if (this == Context) callback(state);
            });
        }

        /// <summary>Runs a game callback; an exception is logged and the frame goes on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
