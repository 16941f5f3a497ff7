using System;

namespace PhoneHome.Lib.Support
{
    /// <summary>
    /// How a WindowManager shows a window: the native handle of its owner, or IntPtr.Zero for
    /// none.
    /// </summary>
    public class WindowAttributes
    {
        public readonly IntPtr Owner;

        public WindowAttributes(IntPtr Owner)
        {
            this.Owner = Owner;
        }
    }
}
