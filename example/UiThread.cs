using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Example
{
    /// <summary>
    /// What WPF's dispatcher does for the views: the screens' background workers post their progress
    /// and completion handlers here, and Run runs them one at a time on the thread that created the
    /// screens.
    /// </summary>
    public class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> _posted = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
        private int _runningWorkers;

        /// <summary>
        /// Becomes the current thread's context, so that the workers started on it post here.
        /// </summary>
        public UiThread()
        {
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            _posted.Add(Tuple.Create(callback, state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _runningWorkers);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _runningWorkers);
        }

        /// <summary>
        /// Runs what the workers post until every worker has finished and its completion handler has
        /// run.
        /// </summary>
        /// <exception cref="TimeoutException">a worker is still running after the time-out</exception>
        public void Run(TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (Volatile.Read(ref _runningWorkers) > 0 || _posted.Count > 0)
            {
                Tuple<SendOrPostCallback, object> posted;
                if (_posted.TryTake(out posted, 50))
                    posted.Item1(posted.Item2);
                else if (watch.Elapsed > timeout)
                    throw new TimeoutException("A background worker did not finish.");
            }
        }
    }
}
