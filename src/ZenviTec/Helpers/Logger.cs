/*
 * Appends formatted lines to a text log file whose name carries the day the Logger was built. The
 * constructor derives that name and creates the folder and an empty file. The two Log overloads
 * write either a message or an exception's message and stack trace when the level passes the
 * threshold, and LogVersion writes a version line regardless of level. All three share one lock,
 * one line format and one retry loop, so writes through a single instance never interleave.
 */
using ZenviTec.Models.Enum;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ZenviTec.Helpers
{
    /// <summary>
    /// In-built logger object which is used for all logging functions in the app.
    /// </summary>
    public class Logger
    {
        public string FileName { get; set; }
        public LogLevels Level { get; set; }
        private readonly object locker = new object();
        public Logger(string fileName, LogLevels level = LogLevels.DEBUG)
        {
            // Replaces the extension with the construction-time date and ".txt", with month and
            // day not zero-padded, so "logs\app.log" becomes "logs\app.<year>-<month>-<day>.txt".
            // The date is fixed here, so a logger that stays alive keeps writing to the same file.
            FileName = $"{Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName))}.{DateTime.Now.Year}-{DateTime.Now.Month}-{DateTime.Now.Day}.txt";
            // A bare file name has an empty directory part, which skips folder creation and leaves
            // the file relative to the current directory.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(FileName)) && !Directory.Exists(Path.GetDirectoryName(FileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            if (!File.Exists(FileName))
                File.Create(FileName).Dispose();
            Level = level;
        }
        public void Log(LogLevels level, string message, [CallerFilePath] string filename = "",
            [CallerMemberName] string functionName = "", [CallerLineNumber] int lineNumber = 0)
        {
            // Higher enum values are more severe. With Level set to WARNING (2), DEBUG (0) and
            // TRACE (1) calls are dropped, while WARNING and ERROR calls are written.
            if (Level <= level)
            {
                int currentProcessId = Process.GetCurrentProcess().Id;
                lock (locker)
                {
                    // If opening or writing throws, the loop waits 100 ms and tries again, for up
                    // to three attempts. After the third failure the line is dropped and nothing
                    // is thrown to the caller.
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            DateTime CurrentDateTime = DateTime.Now;
                            using (StreamWriter streamWriter = new StreamWriter(FileName, true))
                                streamWriter.WriteLine("{0} [{11}] [{1}-{2}-{3} {4}:{5}:{6}] <{7} {8} {9}>: {10}"
                                , level.ToString(), CurrentDateTime.Year, CurrentDateTime.Month.ToString("00"), CurrentDateTime.Day.ToString("00"),
                                CurrentDateTime.Hour.ToString("00"), CurrentDateTime.Minute.ToString("00"), CurrentDateTime.Second.ToString("00"),
                                Path.GetFileName(filename), functionName, lineNumber, message, currentProcessId);

                            break;
                        }
                        catch (Exception)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
            }
        }

        public void Log(LogLevels level, Exception exception, [CallerFilePath] string filename = "",
            [CallerMemberName] string functionName = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (Level <= level)
            {
                lock (locker)
                {
                    int currentProcessId = Process.GetCurrentProcess().Id;
                    // The timestamp is taken once before the retries, so a delayed write keeps the
                    // time of the call. Only Message and StackTrace are written, not inner
                    // exceptions.
                    DateTime CurrentDateTime = DateTime.Now;
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            using (StreamWriter streamWriter = new StreamWriter(FileName, true))
                                streamWriter.WriteLine("{0} [{11}] [{1}-{2}-{3} {4}:{5}:{6}] <{7} {8} {9}>: {10}"
                                , level.ToString(), CurrentDateTime.Year, CurrentDateTime.Month.ToString("00"), CurrentDateTime.Day.ToString("00"),
                                CurrentDateTime.Hour.ToString("00"), CurrentDateTime.Minute.ToString("00"), CurrentDateTime.Second.ToString("00"),
                                Path.GetFileName(filename), functionName, lineNumber, (exception.Message + " - " + exception.StackTrace), currentProcessId);

                            break;
                        }
                        catch (Exception)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no level check here, so the version line is always written and is labelled
        /// TRACE.
        /// </summary>
        public void LogVersion([CallerFilePath] string filename = "",
                [CallerMemberName] string functionName = "", [CallerLineNumber] int lineNumber = 0)
        {
            lock (locker)
            {
                int currentProcessId = Process.GetCurrentProcess().Id;
                string message = "DSPD ver. " + CommonHelper.GetVersionNumber();
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        DateTime CurrentDateTime = DateTime.Now;
                        using (StreamWriter streamWriter = new StreamWriter(FileName, true))
                            streamWriter.WriteLine("{0} [{11}] [{1}-{2}-{3} {4}:{5}:{6}] <{7} {8} {9}>: {10}"
                            , LogLevels.TRACE.ToString(), CurrentDateTime.Year, CurrentDateTime.Month.ToString("00"), CurrentDateTime.Day.ToString("00"),
                            CurrentDateTime.Hour.ToString("00"), CurrentDateTime.Minute.ToString("00"), CurrentDateTime.Second.ToString("00"),
                            Path.GetFileName(filename), functionName, lineNumber, message, currentProcessId);
                        break;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }
    }
}
