/*
 * A timer that raises Elapsed after each Interval (in milliseconds), once or again and again (AutoReset).
 */
using System;
using System.Timers;

namespace BelreNo
{
    public interface ITimer
    {
        event EventHandler<ElapsedEventArgs> Elapsed;

        bool AutoReset { get; set; }
        bool Enabled { get; set; }
        double Interval { get; set; }

        void Start();
        void Stop();
        void Reset();
    }
}
