/*
 * Wraps Device.StartTimer in a restartable timer: Start schedules a repeating tick that runs the
 * callback until the token source it captured is cancelled. Stop runs the stop callback, then
 * swaps in a fresh source and cancels the old one, so a later Start captures the new source and
 * runs a separate tick loop.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace BelreNo
{ 
    public class CrossTimer
    {
        private readonly TimeSpan timespan;
        private readonly Action callback;
        private readonly Action stopCallback;
        private CancellationTokenSource cancellation;

        public CrossTimer(TimeSpan timespan, Action ontimerCallback, Action onStopCallback)
        {
            this.timespan = timespan;
            this.callback = ontimerCallback;
            this.stopCallback = onStopCallback;
            this.cancellation = new CancellationTokenSource();

        }

        public void Start()
        {
            var cts = this.cancellation; // safe copy
            Device.StartTimer(this.timespan, () =>
            {
                // Returning false ends the repeating timer, so a cancelled loop stops on its next
                // tick.
                if (cts.IsCancellationRequested)
                    return false;

                this.callback?.Invoke();
                return true;
            });
        }

        public void Stop()
        {
            this.stopCallback?.Invoke();

            Interlocked // thread safe
                .Exchange(
                    ref cancellation, // use transactional cancellationtoken
                    new CancellationTokenSource()
                )
                .Cancel(); // cancel the previous one
        }
    }
}
