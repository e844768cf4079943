/*
 * Appends lines of the form "timestamp [level] message" to one file in the application's isolated
 * storage, creating its folder on first use. A second method sends text to the debug output only.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace QuickTransferLibV2.Logs
{
    /// <summary>
    /// Appends log lines to "/Logs/QuickTransfer.log" in isolated storage. Never throws: callers log from catch blocks.
    /// </summary>
    public static class Logger
    {
        private const string LOG_FOLDER = "Logs";
        private const string LOG_FILE = "Logs/QuickTransfer.log";
        private static readonly object m_Lock = new object();

        public static void LoggerToFile(LOGGER_LEVEL level, string format, params object[] args)
        {
            try
            {
                // Formatting happens only when arguments are given, so a plain message may contain
                // braces without string.Format throwing.
                string message = (args == null || args.Length == 0) ? format : string.Format(format, args);
                // One lock serializes appends from all threads of the process, so lines from
                // different threads do not interleave.
                lock (m_Lock)
                {
                    using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (!storage.DirectoryExists(LOG_FOLDER))
                        {
                            storage.CreateDirectory(LOG_FOLDER);
                        }
                        using (StreamWriter writer = new StreamWriter(storage.OpenFile(LOG_FILE, FileMode.Append, FileAccess.Write, FileShare.Read)))
                        {
                            // The level appears as its enum member name, e.g. [MINOR].
                            writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, level, message);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void LoggerToConsol(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
