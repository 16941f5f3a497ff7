using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Threading;

namespace PhoneHome.Lib.Thread
{
    /// <summary>
    /// A timer whose handler runs on the Dispatcher of the thread that created it, so that it may
    /// touch that thread's windows.
    /// </summary>
    public class TTimerDisp
    {
        /// <summary>
        /// Started timers stay referenced here, so none is collected before it has run.
        /// </summary>
        private static readonly List<TTimerDisp> _RunningTimers = new List<TTimerDisp>();

        private readonly Dispatcher _Dispatcher;
        private readonly ElapsedEventHandler _Handler;
        private readonly Timer _Timer;

        /// <summary>
        /// Starts at once; with bRunOnce the handler runs once after the interval, else after
        /// every interval.
        /// </summary>
        public TTimerDisp(ElapsedEventHandler Handler, int IntervalInMilliseconds, bool bRunOnce)
        {
            _Dispatcher = Dispatcher.CurrentDispatcher;
            _Handler = Handler;
            _Timer = new Timer(IntervalInMilliseconds);
            _Timer.AutoReset = !bRunOnce;
            _Timer.Elapsed += Timer_Elapsed;
            lock (_RunningTimers)
            {
                _RunningTimers.Add(this);
            }
            _Timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!_Timer.AutoReset)
            {
                lock (_RunningTimers)
                {
                    _RunningTimers.Remove(this);
                }
            }
            _Dispatcher.BeginInvoke(_Handler, sender, e);
        }
    }
}
