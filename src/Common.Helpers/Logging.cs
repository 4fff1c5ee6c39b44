using System;
using System.IO;

namespace Common.Helpers.Logging
{
    /// <summary>
    /// Appends each exception, with its time, to App_Data/Errors.log under the site's folder.
    /// </summary>
    public static class Logger
    {
        private static readonly object fileLock = new object();

        public static void LogException(Exception ex)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            lock (fileLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "Errors.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
        }
    }
}
