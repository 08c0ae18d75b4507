using System;
using System.IO;

namespace BNCModel.Utilities
{
    /// <summary>
    /// The installer's error log, a file in the temp folder.
    /// </summary>
    public static class BNCLog
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends the time and the exception to the log. Never throws.
        /// </summary>
        /// <param name="exception">the exception caught</param>
        public static void WriteErrorLog(Exception exception)
        {
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(Path.Combine(Path.GetTempPath(), "BNCInstaller.log"),
                        DateTime.Now.ToString("o") + " " + exception + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // A log that cannot be written is left out.
            }
        }
    }
}
