// Stand-in of Android.OS.Looper, Handler and HandlerThread: a looper is a thread that runs the
// actions posted to it in order. The main looper is the phone's UI thread; its
// SynchronizationContext brings the continuations of the app's async handlers back to it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic] static Looper current;
        static Looper main;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        internal Looper(string name)
        {
            var context = new LooperSynchronizationContext(this);
            Thread = new Thread(() =>
            {
                current = this;
                SynchronizationContext.SetSynchronizationContext(context);
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e) { Android.Util.Log.Error("AndroidRuntime", e.ToString()); StandIn.Phone.Crashed(e); }
                }
            }) { IsBackground = true, Name = name };
            Thread.Start();
        }

        public Thread Thread { get; }

        public static Looper MainLooper => main ??= new Looper("main");

        public static Looper MyLooper() => current;

        internal void Post(Action action)
        {
            if (!queue.IsAddingCompleted)
                queue.Add(action);
        }

        public void Quit() => queue.CompleteAdding();

        /// <summary>Runs the action on this looper's thread and waits for it (or runs it at once when already there).</summary>
        internal void Run(Action action)
        {
            if (current == this) { action(); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(() => { try { action(); } catch (Exception e) { error = e; StandIn.Phone.Crashed(e); } finally { done.Set(); } });
            done.Wait();
            if (error != null) throw new AggregateException(error);
        }

        /// <summary>Waits until everything posted so far has run.</summary>
        internal void Drain() => Run(() => { });

        internal static void Reset()
        {
            main?.Quit();
            main = null;
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) { this.looper = looper; }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        CancellationTokenSource pending = new CancellationTokenSource();

        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            var token = pending.Token;
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis), token)
                .ContinueWith(t => { if (!t.IsCanceled) looper.Post(action); });
            return true;
        }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            pending.Cancel();
            pending = new CancellationTokenSource();
        }
    }

    public class HandlerThread : Java.Lang.Object
    {
        readonly string name;
        Looper looper;

        public HandlerThread(string name)
        {
            this.name = name;
        }

        public void Start() => looper = new Looper(name);

        public Looper Looper => looper;
    }
}
