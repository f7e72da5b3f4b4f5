// Stand-in for the Android types that Droid/*.cs uses (Xamarin.Android): the activity and its
// attribute, context, bundle, intent, assets, and the main thread's looper that runs the UI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.Content
{
    public class Context
    {
        public virtual Context ApplicationContext
        {
            // Returns the activity itself, unlike Android, where the application context is the
            // separate Application object.
            get { return this; }
        }
    }

    public class Intent
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified,
        Portrait,
        SensorPortrait,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Reads the app's assets, copied beside the program from src/Nortaren/Droid/Assets.
    /// </summary>
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            strings[key] = value;
        }

        public override string ToString()
        {
            var pairs = new List<string>();
            foreach (var pair in strings)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            return "{" + string.Join(", ", pairs) + "}";
        }
    }

    /// <summary>
    /// The main thread: one thread running queued actions in order, delayed ones when they are
    /// due. Exceptions are kept for the host to report, as Android would crash the app.
    /// </summary>
    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();

        readonly object sync = new object();
        readonly List<KeyValuePair<DateTime, Action>> queue = new List<KeyValuePair<DateTime, Action>>();
        readonly List<Exception> exceptions = new List<Exception>();
        Thread thread;

        public bool IsCurrentThread
        {
            get { return Thread.CurrentThread == thread; }
        }

        public void Post(Action action)
        {
            PostDelayed(action, TimeSpan.Zero);
        }

        public void PostDelayed(Action action, TimeSpan delay)
        {
            lock (sync)
            {
                if (thread == null)
                {
                    // The main thread is created on the first post, as a background thread, unlike
                    // Android, whose main thread exists from process start.
                    thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                    thread.Start();
                }
                DateTime due = DateTime.UtcNow + delay;
                int index = queue.FindIndex(item => item.Key > due);
                queue.Insert(index < 0 ? queue.Count : index, new KeyValuePair<DateTime, Action>(due, action));
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        public void Invoke(Action action)
        {
            if (IsCurrentThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new InvalidOperationException("The main thread failed: " + error.Message, error);
            }
        }

        /// <summary>
        /// When the next queued action is due, or null when nothing is queued.
        /// </summary>
        public DateTime? NextDue()
        {
            lock (sync)
            {
                return queue.Count == 0 ? (DateTime?)null : queue[0].Key;
            }
        }

        /// <summary>
        /// The exceptions that actions threw since the last call.
        /// </summary>
        public List<Exception> TakeExceptions()
        {
            lock (sync)
            {
                var taken = new List<Exception>(exceptions);
                exceptions.Clear();
                return taken;
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action next;
                lock (sync)
                {
                    while (true)
                    {
                        if (queue.Count == 0)
                        {
                            Monitor.Wait(sync);
                            continue;
                        }
                        TimeSpan untilDue = queue[0].Key - DateTime.UtcNow;
                        if (untilDue <= TimeSpan.Zero)
                        {
                            break;
                        }
                        Monitor.Wait(sync, untilDue);
                    }
                    next = queue[0].Value;
                    queue.RemoveAt(0);
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[crash] " + e);
                    lock (sync)
                    {
                        exceptions.Add(e);
                    }
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                looper.Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public int ThemeResource { get; private set; }

        /// <summary>
        /// Only records the id here. Android also applies the theme to the views the activity
        /// creates.
        /// </summary>
        public virtual void SetTheme(int resId)
        {
            ThemeResource = resId;
        }

        /// <summary>
        /// What the system calls to create the activity, on the main thread.
        /// </summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Does nothing in this stub. On Android, the base OnCreate restores saved state, and an
        /// override that skips it makes the system throw.
        /// </summary>
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
        }
    }
}
