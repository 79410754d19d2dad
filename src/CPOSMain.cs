/*
 * Provides one shared logger that appends lines stamped with local time to POSRecoveryManager.log
 * in the startup folder; errors are written as their full ToString text.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace POSRecoveryManager
{
    public static class CPOSMain
    {
        public static readonly Logger Logger = new Logger(Path.Combine(Application.StartupPath, "POSRecoveryManager.log"));
    }

    public class Logger
    {
        public Logger(string logFilePath)
        {
            LogFilePath = logFilePath;
        }

        public string LogFilePath { get; }

        public void LogToFile(string message)
        {
            // Each call opens, appends to and closes the file, creating it if missing; any I/O
            // exception reaches the caller.
            File.AppendAllText(LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss}: {1}{2}", DateTime.Now, message, Environment.NewLine));
        }

        public void LogError(Exception exception)
        {
            LogToFile(exception.ToString());
        }
    }
}
