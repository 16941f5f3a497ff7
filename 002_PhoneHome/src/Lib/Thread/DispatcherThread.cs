using System;
using System.Threading;
using System.Windows.Threading;
using PhoneHome.Lib.Support;

namespace PhoneHome.Lib.Thread
{
    /// <summary>
    /// One thread that runs a WPF Dispatcher, so that windows can be shown for callers that run
    /// none of their own.
    /// </summary>
    public static class DispatcherThread
    {
        private static readonly object _StartLock = new object();
        private static System.Threading.Thread _Thread;
        private static WindowManager _WindowManager;

        /// <summary>
        /// Starts the thread on the first call and does nothing on later ones. A background
        /// thread does not keep the process alive; with bWaitUntilStarted the call returns once
        /// the thread's WindowManager is there.
        /// </summary>
        public static void Start(DispatcherThreatType ThreadType, WindowType[] WindowTypes, bool bIsForeground, bool bWaitUntilStarted)
        {
            lock (_StartLock)
            {
                if (_Thread != null)
                {
                    return;
                }

                ManualResetEvent started = new ManualResetEvent(false);
                _Thread = new System.Threading.Thread(() =>
                {
                    _WindowManager = new WindowManager(Dispatcher.CurrentDispatcher, WindowTypes);
                    started.Set();
                    Dispatcher.Run();
                });
                // WPF windows need a single-threaded apartment.
                _Thread.SetApartmentState(ApartmentState.STA);
                _Thread.IsBackground = !bIsForeground;
                _Thread.Name = ThreadType.ToString() + " DispatcherThread";
                _Thread.Start();

                if (bWaitUntilStarted)
                {
                    started.WaitOne();
                }
            }
        }

        /// <summary>
        /// The running dispatcher's WindowManager, or null when none runs yet.
        /// </summary>
        public static WindowManager GetWMForDispatcher()
        {
            return _WindowManager;
        }
    }
}
