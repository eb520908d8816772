// Stand-in for the phone's main (UI) thread and its looper: the app's screen work and the continuations of its awaits run
// here, one at a time, as on a device.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    internal sealed class MainThread : SynchronizationContext
    {
        internal static readonly MainThread Looper = new MainThread();

        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;

        private MainThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add(() => callback(state));
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            Run(() => callback(state));
        }

        internal void Run(Action work)
        {
            Run(() =>
            {
                work();
                return true;
            });
        }

        internal T Run<T>(Func<T> work)
        {
            if (IsCurrent)
            {
                return work();
            }
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            queue.Add(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // An exception here is printed and the loop goes on, whereas on Android an
                    // uncaught exception on the main thread ends the app.
                    Console.WriteLine("[main thread] " + e);
                }
            }
        }
    }
}
