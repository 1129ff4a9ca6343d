// The host's UI thread: the app's continuations run here one at a time, as on a phone's main thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace BelneRel.Console
{
    public sealed class HostContext : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int _operations;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public void Run(Action act, Action<Exception> report)
        {
            Post(_ => act(), null);
            while (_queue.TryTake(out var item, 20) || _operations > 0)
            {
                try
                {
                    item.Item1?.Invoke(item.Item2);
                }
                catch (Exception e)
                {
                    report(e);
                }
            }
        }
    }
}
