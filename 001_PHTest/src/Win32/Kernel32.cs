/*
 * Declares P/Invoke entry points in kernel32 for attaching and freeing a console, events and
 * waits, INI-file reads and writes, global atoms, library and procedure loading, process handles,
 * the DEP policy, and short and long path names. No CharSet is given, so strings are marshalled as
 * ANSI and the calls bind to the A versions of the string functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PHTest.Win32
{
	public static class Kernel32
	{
        [DllImport("kernel32.dll")]
        public static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll")]
        public extern static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, [In]StringBuilder lpName);
        
        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hHandle);

        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();

        /// <summary>
        /// The runtime can overwrite the thread's last error between calls, so this value is
        /// unreliable. Only the two imports that set SetLastError can be read reliably, through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// nSize counts characters, and retVal's capacity must be at least nSize. The return value
        /// is the number of characters copied, without the terminator.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder retVal, uint nSize, string lpFileName);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procname);

        [DllImport("kernel32.dll")]
        public static extern int GetProcessId(IntPtr hProcess);

        [DllImport("kernel32.dll")]
        public static extern uint GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        public static extern uint GlobalGetAtomName(uint nAtom, [Out] StringBuilder lpBuffer, int nSize);

        [DllImport("kernel32.dll")]
        public static extern uint GlobalDeleteAtom(uint nAtom);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllname);

        [DllImport("kernel32.dll")]
        public static extern IntPtr OpenProcess(Int32 dwDesiredAccess, bool bInheritHandle, Int32 dwProcessId);

        [DllImport("kernel32.dll")]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll")]
        public static extern bool SetProcessDEPPolicy(int dwFlags);

        /// <summary>
        /// Returns 0 when the handle is signalled and 0x102 (WAIT_TIMEOUT) when the wait runs out.
        /// Passing 0xFFFFFFFF waits without limit.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll")]
        public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        
        /// <summary>
        /// Returns the length without the terminator on success, the buffer size needed if
        /// shortPathLength is too small, and 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern int GetShortPathName(string path, [Out] StringBuilder shortPath, int shortPathLength );

        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern int GetLongPathName ( string path, [Out] StringBuilder longPath, int longPathLength );
	}
}
