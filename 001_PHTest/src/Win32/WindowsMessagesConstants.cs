using System;

namespace PHTest.Win32
{
    public static class WindowsMessagesConstants
    {
        /// <summary>
        /// Standard Win32 message asking a window to close, as its close box does.
        /// </summary>
        public const UInt32 WM_CLOSE = 0x0010;
    }
}
