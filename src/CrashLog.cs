using System;
using System.IO;

namespace GrabMeViewer
{
    /// <summary>
    /// Appends failures to crash.log beside the program. Logging must never become a second
    /// failure, so every error inside it is swallowed.
    /// </summary>
    public static class CrashLog
    {
        private static readonly object Sync = new object();

        public static string LogPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "crash.log");

        public static void Write(string text, Exception ex)
        {
            try
            {
                lock (Sync)
                {
                    File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text
                        + Environment.NewLine + (ex?.ToString() ?? "") + Environment.NewLine + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
