// Stand-in for Android's main thread and its Looper, as Xamarin.Forms.Platform.Android uses them: one UI
// thread running a dispatcher loop, with a SynchronizationContext so that awaits started on it come back to
// it (Device.BeginInvokeOnMainThread, Activity.RunOnUiThread and the continuations of the app's async code).
// An exception escaping a work item is what crashes an Android app; here it is printed as `CRASH <exception>`
// and the loop goes on, so the device can show it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class UiThread
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static Thread thread;
        static bool running;
        static int timers;
        static long lastWork = DateTime.UtcNow.Ticks;

        /// <summary>The UI thread's synchronization context (null until Start).</summary>
        public static SynchronizationContext Context { get; private set; }

        /// <summary>True on the UI thread.</summary>
        public static bool IsCurrent => thread != null && Thread.CurrentThread == thread;

        /// <summary>Runs on the UI thread after each work item (the platform checks the shown page there).</summary>
        public static event Action AfterWork;

        /// <summary>Raised with each exception that escaped a work item (after its CRASH line is printed).</summary>
        public static event Action<Exception> Crashed;

        /// <summary>True while nothing is queued or running on the UI thread.</summary>
        public static bool IsIdle
        {
            get { lock (gate) return queue.Count == 0 && !running; }
        }

        /// <summary>Device.StartTimer timers not yet finished.</summary>
        public static int PendingTimers => Volatile.Read(ref timers);

        /// <summary>When the UI thread last ran a work item (UTC).</summary>
        public static DateTime LastWork => new DateTime(Interlocked.Read(ref lastWork), DateTimeKind.Utc);

        /// <summary>Starts the UI thread once; later calls do nothing.</summary>
        public static void Start()
        {
            lock (gate)
            {
                if (thread != null)
                    return;
                thread = new Thread(Loop) { Name = "main", IsBackground = true };
                Context = new UiSynchronizationContext();
                thread.Start();
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            while (true)
            {
                Action work;
                lock (gate)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(gate);
                    work = queue.Dequeue();
                    running = true;
                }
                try
                {
                    work();
                    AfterWork?.Invoke();
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref lastWork, DateTime.UtcNow.Ticks);
                    lock (gate)
                        running = false;
                }
            }
        }

        static void Report(Exception ex)
        {
            Console.WriteLine("CRASH " + ex);
            try { Crashed?.Invoke(ex); }
            catch (Exception) { }
        }

        /// <summary>Queues work for the UI thread (Handler.Post).</summary>
        public static void Post(Action work)
        {
            if (work == null)
                return;
            Start();
            lock (gate)
            {
                queue.Enqueue(work);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs work on the UI thread and waits for it; inline when already there. Exceptions reach the caller.</summary>
        public static void Invoke(Action work)
        {
            Invoke<object>(() => { work(); return null; });
        }

        /// <summary>Runs a function on the UI thread and returns its result; inline when already there.</summary>
        public static T Invoke<T>(Func<T> work)
        {
            if (IsCurrent)
                return work();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = work(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>Device.StartTimer: after each interval the callback runs on the UI thread, again while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Interlocked.Increment(ref timers);
            var due = interval < TimeSpan.Zero ? TimeSpan.Zero : interval;
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                bool again = false;
                try { again = callback(); }
                finally
                {
                    if (again)
                        timer.Change(due, Timeout.InfiniteTimeSpan);
                    else
                    {
                        timer.Dispose();
                        Interlocked.Decrement(ref timers);
                    }
                }
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timer.Change(due, Timeout.InfiniteTimeSpan);
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => UiThread.Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
