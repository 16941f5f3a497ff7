using System;

namespace PHTest.Win32
{
    public static class Functions
    {
        /// <summary>
        /// Returns the first top-level window that user32 enumerates for the process, or
        /// IntPtr.Zero when it has none.
        /// </summary>
        public static IntPtr GetFirstTopLevelWindowForProcess(Int32 pid)
        {
            IntPtr hwndFound = IntPtr.Zero;

            User32.EnumWindows(delegate(IntPtr hWnd, IntPtr lParam)
            {
                UInt32 windowPid;
                User32.GetWindowThreadProcessId(hWnd, out windowPid);
                if (windowPid == (UInt32)pid)
                {
                    hwndFound = hWnd;
                    // Found, stop enumerating.
                    return false;
                }
                return true;
            }, IntPtr.Zero);

            return hwndFound;
        }
    }
}
