/*
 * Declares WinINet's InternetGetConnectedState, which reports whether the machine is online and
 * fills connection flags by reference.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PHTest.Win32
{
	public static class Wininet
	{
        [DllImport("wininet", CharSet = CharSet.Auto)]
        public static extern bool InternetGetConnectedState(ref PHTest.Win32.Definitions.ConnectionStatusEnum flags, int dw);
	}
}
