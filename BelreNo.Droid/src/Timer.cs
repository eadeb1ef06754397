/*
 * Adapts System.Timers.Timer to ITimer. The base Elapsed event is forwarded to a new Elapsed event
 * that hides it and passes this timer as the sender. The ITimer members map directly onto the base
 * properties and methods. Dispose removes the forwarding handler only once, guarded by m_disposed.
 */
using System;
using System.Timers;
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.Droid.Timer))]
namespace BelreNo.Droid
{
    public sealed class Timer : System.Timers.Timer, ITimer
    {

        #region Public Constructors

        public Timer()
        {
            base.Elapsed += Base_Elapsed;
        }

        public Timer(double interval) : base(interval)
        {
            base.Elapsed += Base_Elapsed;
        }

        #endregion

        #region Events
        /// <summary>
        /// Hides the base event, so code holding a Timer reference subscribes here; code holding a
        /// System.Timers.Timer reference subscribes to the base event directly.
        /// </summary>
        public new event EventHandler<ElapsedEventArgs> Elapsed;

        #endregion

        #region Methods

        /// <summary>
        /// Stopping and then starting restarts the full interval; with Interval 1000, a Reset 700
        /// ms in means the next Elapsed fires 1000 ms after the Reset.
        /// </summary>
        public void Reset()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// A second Dispose returns early, so the handler is not removed twice and base Dispose
        /// runs only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_disposed)
            {
                return;
            }

            base.Elapsed -= Base_Elapsed;
            m_disposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Re-raises the base event with the same signal time and does nothing when no one has
        /// subscribed.
        /// </summary>
        void Base_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Elapsed != null)
            {
                Elapsed(this, new ElapsedEventArgs(e.SignalTime));
            }
        }

        bool ITimer.AutoReset
        {
            get { return AutoReset; }
            set { AutoReset = value; }
        }

        bool ITimer.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        double ITimer.Interval
        {
            get { return Interval; }
            set { Interval = value; }
        }

        void ITimer.Start()
        {
            Start();
        }

        void ITimer.Stop()
        {
            Stop();
        }

        #endregion

        #region Private Fields

        private bool m_disposed;

        #endregion
    }
}
