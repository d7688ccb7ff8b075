using System;
using System.IO;

namespace SolvaTix
{
    /// <summary>
    /// Writes timestamped lines to a log file in the data folder. Logging never throws.
    /// </summary>
    public class Logging
    {
        public const string LOG_FILE = "Log.txt";

        static readonly object padlock = new object();

        public static Logging Instance { get; } = new Logging();

        public void LogMessage(string message)
        {
            try
            {
                lock (padlock)
                {
                    File.AppendAllText(Path.Combine(AppData.DataFolder, LOG_FILE), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
