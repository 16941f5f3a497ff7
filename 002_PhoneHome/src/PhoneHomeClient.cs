using System;
using System.IO;

namespace PhoneHome
{
    /// <summary>
    /// What the library's parts share.
    /// </summary>
    public static class PhoneHomeClient
    {
        /// <summary>
        /// The library's log: PhoneHome.log in the user's temporary folder.
        /// </summary>
        public static readonly LogFileWriter fileWriter = new LogFileWriter(Path.Combine(Path.GetTempPath(), "PhoneHome.log"));
    }

    /// <summary>
    /// Appends lines to a log file.
    /// </summary>
    public class LogFileWriter
    {
        private readonly object _WriteLock = new object();
        private readonly string _FilePath;

        public LogFileWriter(string FilePath)
        {
            _FilePath = FilePath;
        }

        /// <summary>
        /// Appends the line, after the local time it was written.
        /// </summary>
        public void WriteLineA(string Line)
        {
            lock (_WriteLock)
            {
                File.AppendAllText(_FilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Line + Environment.NewLine);
            }
        }
    }
}
