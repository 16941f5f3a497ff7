using System;

namespace PHTest.Win32
{
    public static class Definitions
    {
        /// <summary>
        /// The flags that wininet's InternetGetConnectedState fills in, at wininet's values.
        /// </summary>
        [Flags]
        public enum ConnectionStatusEnum : int
        {
            INTERNET_CONNECTION_MODEM = 0x01,
            INTERNET_CONNECTION_LAN = 0x02,
            INTERNET_CONNECTION_PROXY = 0x04,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
    }
}
