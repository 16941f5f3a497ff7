using System;
using Microsoft.Win32;

namespace PHTest
{
    /// <summary>
    /// The connection check timeouts, kept under the current user's registry key and read back
    /// on the next start.
    /// </summary>
    internal static class PHRegistry
    {
        #region Constants

        private const String RegistryKeyPath = @"Software\PHConnectionTest";
        private const String CheckTimeoutValueName = "CheckTimeout";
        private const String CallTimeoutValueName = "CallTimeout";

        internal const Int32 DefaultTimeout = 6500;
        internal const Int32 LowestTimeout = 6500;
        internal const Int32 HighestTimeout = 180000;

        #endregion

        #region Properties

        /// <summary>
        /// Timeout in ms of the URL check, the ping and the time servers.
        /// </summary>
        public static Int32 CheckTimeout { get; set; }

        /// <summary>
        /// Timeout in ms of the call to the web service.
        /// </summary>
        public static Int32 CallTimeout { get; set; }

        #endregion

        static PHRegistry()
        {
            CheckTimeout = ReadValue(CheckTimeoutValueName);
            CallTimeout = ReadValue(CallTimeoutValueName);
        }

        #region Public Methods

        public static Boolean IsValidValue(Int32 value)
        {
            return (value >= LowestTimeout && value <= HighestTimeout);
        }

        /// <summary>
        /// Writes both timeouts; returns false when the registry could not be written.
        /// </summary>
        public static Boolean Save()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
                {
                    key.SetValue(CheckTimeoutValueName, CheckTimeout, RegistryValueKind.DWord);
                    key.SetValue(CallTimeoutValueName, CallTimeout, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the default when the key or the value is missing or cannot be read.
        /// </summary>
        private static Int32 ReadValue(String valueName)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath))
                {
                    if (key != null)
                    {
                        return Convert.ToInt32(key.GetValue(valueName, DefaultTimeout));
                    }
                }
            }
            catch (Exception)
            {
            }
            return DefaultTimeout;
        }

        #endregion
    }
}
