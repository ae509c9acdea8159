// Part of the phone stand-in: the phone's one UI thread. Work posted to it waits in a queue until
// the command loop runs it; running async void handlers are counted so that the loop can wait
// for the app to be idle.
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread = Thread.CurrentThread;
        int running;

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { done.Set(); } }, null);
            done.Wait();
        }

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
            queue.Add((_ => { }, null));
        }

        /// <summary>Runs queued work until the queue is empty and no async void handler runs.</summary>
        public void RunUntilIdle()
        {
            while (true)
            {
                if (!queue.TryTake(out var item))
                {
                    if (Volatile.Read(ref running) == 0)
                        return;
                    item = queue.Take();
                }
                item.callback(item.state);
            }
        }
    }
}
