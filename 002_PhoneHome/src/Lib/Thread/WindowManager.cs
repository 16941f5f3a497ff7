using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using PhoneHome.Lib.Support;

namespace PhoneHome.Lib.Thread
{
    /// <summary>
    /// Shows the window types it knows on the thread of its Dispatcher.
    /// </summary>
    public class WindowManager
    {
        private readonly Dispatcher _Dispatcher;
        private readonly Dictionary<Enum, WindowType> _WindowTypes = new Dictionary<Enum, WindowType>();

        internal WindowManager(Dispatcher dispatcher, WindowType[] WindowTypes)
        {
            _Dispatcher = dispatcher;
            foreach (WindowType windowType in WindowTypes)
            {
                _WindowTypes[windowType.WindowEnum] = windowType;
            }
        }

        /// <summary>
        /// Creates the window registered for WindowEnum on the dispatcher's thread, owned by the
        /// attributes' owner and with Tag in its Tag, shows it modally and returns its Tag once
        /// it has closed.
        /// </summary>
        public object ShowDialog(Enum WindowEnum, WindowAttributes Attributes, object Tag)
        {
            return _Dispatcher.Invoke(new Func<object>(() =>
            {
                Window window = (Window)Activator.CreateInstance(_WindowTypes[WindowEnum].WindowClass);
                new WindowInteropHelper(window).Owner = Attributes.Owner;
                window.Tag = Tag;
                window.ShowDialog();
                return window.Tag;
            }));
        }
    }
}
