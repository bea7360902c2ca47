/*
 * Appends formatted log lines to a per-day text file and drops messages below the configured
 * level. The constructor turns the given path into a dated file name, creates its folder and an
 * empty file, and stores the threshold. Both Log overloads then check the level, take the instance
 * lock and reopen the file in append mode for each line, retrying on failure. Callers pass only a
 * level and a message or exception; the source file, member and line number are filled in at the
 * call site by the caller-info attributes.
 */
using ZenviTec.Models.Enum;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace BradeLix.PInvokeRestAPI.Helpers
{
    public class APILogger
    {
        /// <summary>
        /// FileName
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Level
        /// </summary>
        public APILogLevels Level { get; set; }

        /// <summary>
        /// Logger constructor.
        /// </summary>
        /// <param name="fileName">The file name of the log file to log.</param>
        public APILogger(string fileName, APILogLevels level = APILogLevels.DEBUG)
        {
            // For logs\app.txt this yields logs\app.Y-M-D.txt, with year, month and day unpadded
            // (month 5 stays 5) and the original extension replaced by .txt. The date is taken
            // once here, so a long-lived logger keeps writing to the file for the day it was
            // built.
            FileName = String.Format("{0}.{1}-{2}-{3}.txt",
                Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName)),
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // Create the log file directory if it does not exist; a bare file name has none and
            // is written in the working folder.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(FileName)) && !Directory.Exists(Path.GetDirectoryName(FileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            }

            // Create the log file if it does not exist.
            if (!File.Exists(FileName))
            {
                // File.Create returns an open stream, and disposing it at once releases the handle
                // so later StreamWriter opens do not collide with it.
                File.Create(FileName).Dispose();
            }

            Level = level;
        }

        /// <summary>
        /// Per-instance lock: it serializes writes only through this logger object, so separate
        /// instances pointing at the same file rely on the retry loop instead.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        public void Log(APILogLevels level, String message, [CallerFilePath] String filename = "", [CallerMemberName] String functionName = "", [CallerLineNumber] int lineNumber = 0)
        {
            // A message is kept when its level is at or above Level in the enum's numeric order;
            // anything lower returns here without touching the file.
            if (Level > level)
                return;

            int pId = Process.GetCurrentProcess().Id;
            lock (locker)
            {
                // Up to three attempts, each reopening the file; a failed attempt waits 100 ms,
                // and after the third failure the line is dropped without any error reaching the
                // caller.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        DateTime date = DateTime.Now;
                        using (StreamWriter sw = new StreamWriter(FileName, true))
                        {
                            // Index 11 is the process id, placed second although it is the last
                            // argument; a line reads like ERROR [pid] [year-MM-dd HH:mm:ss]
                            // <Source.cs Method 42>: text, on a 24-hour clock.
                            sw.WriteLine("{0} [{11}] [{1}-{2}-{3} {4}:{5}:{6}] <{7} {8} {9}>: {10}",
                                level.ToString(), date.Year, date.Month.ToString("00"), date.Day.ToString("00"),
                                date.Hour.ToString("00"), date.Minute.ToString("00"), date.Second.ToString("00"),
                                Path.GetFileName(filename), functionName, lineNumber, message, pId);
                        }
                        // Leave the loop after the first successful write so the line is not
                        // written again.
                        break;
                    }
                    catch (Exception)
                    {
                        // wait and retry 3 times
                        Thread.Sleep(100);
                    }
                }
            }
        }
        /// <summary>
        /// Same format as the message overload, but the text is the exception's message and stack
        /// trace joined by " - "; inner exceptions are not written.
        /// </summary>
        public void Log(APILogLevels level, Exception exception, [CallerFilePath] String filename = "", [CallerMemberName] String functionName = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (Level > level)
                return;

            lock (locker)
            {
                var pId = Process.GetCurrentProcess().Id;
                // The timestamp is taken once before the retries, so a line written on a later
                // attempt still carries the time of the first one, unlike the message overload.
                var date = DateTime.Now;
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        using (StreamWriter sw = new StreamWriter(FileName, true))
                        {
                            sw.WriteLine("{0} [{11}] [{1}-{2}-{3} {4}:{5}:{6}] <{7} {8} {9}>: {10}",
                                level.ToString(), date.Year, date.Month.ToString("00"), date.Day.ToString("00"),
                                date.Hour.ToString("00"), date.Minute.ToString("00"), date.Second.ToString("00"),
                                Path.GetFileName(filename), functionName, lineNumber,
                                exception.Message + " - " + exception.StackTrace, pId);
                        }
                        break;
                    }
                    catch (Exception)
                    {
                        // wait and retry 3 times
                        Thread.Sleep(100);
                    }
                }
            }
        }
    }

}
