/*
 * Holds the library's fixed set of named trace items and sets which log writers each one uses.
 * UpdateTraceSettings replaces every item's writers under a lock on TraceList, either from a given
 * writer list or from console and file options. When ForcedSettings is set, only updates coming
 * from that same settings object are applied. EnableTraceCapture adds or removes one shared
 * in-memory capture writer on every item, and FlushCapturedTrace returns and clears what was
 * captured.
 */
using System.Diagnostics;
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication.Trace
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Handles tracing from comm library.
    /// </summary>
    internal static class MyTrace
    {
        public static readonly MyErrorTraceItem Fatal = new MyErrorTraceItem("Fatal");

        public static readonly MyErrorTraceItem Error = new MyErrorTraceItem("Errors");

        public static readonly MyDataTraceItem Output = new MyDataTraceItem("Output");

        public static readonly MyDataTraceItem Input = new MyDataTraceItem("Input");

        public static readonly MyDataTraceItem PacketInfo = new MyDataTraceItem("PacketInfo");

        public static readonly MyDataTraceItem Deployment = new MyDataTraceItem("Deployment");

        public static readonly MyDataTraceItem Status = new MyDataTraceItem("Status");

        public static readonly MyDataAndErrorTraceItem ReplyThread = new MyDataAndErrorTraceItem("ReplyThread", Error);

        /// <summary>
        /// All eight items are listed here, and the array doubles as the lock for settings changes;
        /// an item left out of it would never get writers.
        /// </summary>
        private static readonly MyTraceItem[] TraceList =
        {
            Fatal, Error, Output, Input, PacketInfo, Status, Deployment,
            ReplyThread
        };

        /// <summary>
        /// Default format used by LogWriterBase when neither the call nor the writer supplies one.
        /// </summary>
        public static LogFormat Format { get; set; } = new LogFormat();

        /// <summary>
        /// One shared capture writer, holding 1000 lines until EnableTraceCapture sets its size.
        /// </summary>
        private static LogCaptureWriter _captureWriter = new LogCaptureWriter(1000);

        public static DebugSettings ForcedSettings { get; set; }

        internal static void UpdateTraceSettings(DebugSettings updatedFrom, IEnumerable<LogWriterBase> writers)
        {
            lock (TraceList)
            {
                // While a forced settings object exists, updates from any other source are
                // ignored.
                if (ForcedSettings != null && updatedFrom != ForcedSettings)
                {
                    return;
                }

                foreach (var mti in TraceList)
                {
                    // Clearing also removes the capture writer, so capture has to be enabled again
                    // after a settings update.
                    mti.ClearWriters();
                    mti.AddWriters(writers);
                }

                // Fatal is switched on whatever the settings; the other items' IsEnabled is left
                // as it was.
                Fatal.IsEnabled = true; // fatal error needs to always be traced
            }
        }

        internal static void UpdateTraceSettings(bool logToConsole, string logFileName, int maxLogFileLength,
                                                 DebugSettings updatedFrom)
        {
            // The nested UpdateTraceSettings call takes the same lock again, which works because
            // Monitor locks are re-entrant on one thread.
            lock (TraceList)
            {
                if (ForcedSettings != null && updatedFrom != ForcedSettings)
                {
                    return;
                }

                var newWriters = new List<LogWriterBase>();
                if (logToConsole)
                {
                    newWriters.Add(new LogDebugWriter());
                }

                if (!string.IsNullOrWhiteSpace(logFileName))
                {
                    if (maxLogFileLength <= 0)
                    {
                        // A non-positive length falls back to this fixed default.
                        maxLogFileLength = 52428800;
                    }

                    newWriters.Add(new LogFileWriter(logFileName, maxLogFileLength));
                }

                UpdateTraceSettings(updatedFrom, newWriters);
            }
        }

        public static void EnableTraceCapture(bool enable, int maxLinesToCapture)
        {
            lock (TraceList)
            {
                if (enable)
                {
                    if (maxLinesToCapture <= 0)
                    {
                        // A non-positive count falls back to 250 lines.
                        maxLinesToCapture = 250;
                    }

                    // Lines already captured beyond the new limit are not trimmed at once; see
                    // LogCaptureWriter.WriteLine.
                    _captureWriter.MaxLines = maxLinesToCapture;
                }
                foreach (var mti in TraceList)
                {
                    if (enable)
                    {
                        // AddWriter skips duplicates, so enabling twice still adds the writer once
                        // per item.
                        mti.AddWriter(_captureWriter);
                    }
                    else
                    {
                        // Removal goes by type, so every LogCaptureWriter on the item is removed,
                        // not just the shared one.
                        mti.RemoveWriterType(_captureWriter.GetType());
                    }
                }
            }
        }

        public static string FlushCapturedTrace()
        {
            // Lines are joined with CRLF and cleared; lines kept from before capture was disabled
            // are still returned.
            return _captureWriter.GetCapturedLogData(true);
        }

        /// <summary>
        ///     Returns a string containing the first line and a 'hidden lines' remark
        ///     if the contents contained more than one line.
        ///     This method was added after all usages of WriteLine(string) were checked.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        internal static string PruneMultiline(string output)
        {
            // Splits only at LF, so "a\r\nb" becomes "a\r... <more lines>", keeping the carriage
            // return.
            var newLinePos = output.IndexOf("\n", StringComparison.Ordinal);
            if (newLinePos > -1)
            {
                return output.Substring(0, newLinePos) + "... <more lines>";
            }
            return output;
        }
    }
}
