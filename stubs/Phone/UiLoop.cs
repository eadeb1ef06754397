// Part of the device stand-in: the phone's main thread. One thread runs the posted work in order, with itself as the
// SynchronizationContext, so the activity, Forms and every await in the app's UI code continue there.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Phone
{
    sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> queue = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        readonly Thread thread;

        public UiLoop()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        // What the app left unhandled on the main thread (a phone would close the app); printed and kept.
        public List<Exception> Errors { get; } = new List<Exception>();
        public bool IsCurrent => Thread.CurrentThread == thread;
        public bool IsStopped => queue.IsAddingCompleted;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work.Key(work.Value);
                }
                catch (Exception e)
                {
                    lock (Errors)
                        Errors.Add(e);
                    Console.Error.WriteLine("[crash] " + e);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
            catch (InvalidOperationException)
            {
                // The phone is off: late work is dropped.
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            if (IsStopped)
                throw new ObjectDisposedException("the phone is off");
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(s => { try { d(s); } catch (Exception e) { error = e; } finally { done.Set(); } }, state);
                done.Wait();
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Stop() => queue.CompleteAdding();
    }
}
