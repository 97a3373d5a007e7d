/*
 * Times a single command against its estimated runtime in seconds and logs the comparison. Start
 * records the command and the expected time and restarts the timekeeper, but returns early when
 * neither debug nor warn logging is enabled. Stop does nothing while the timekeeper is not
 * running. The logger is a static property shared by all instances, and the first constructor that
 * finds it null creates it.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Logging;
using System.Windows;
using Solrato.Platform20.Control.MethodRun.Utils;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// Logs runtime of commands.
    /// </summary>
    internal class RuntimeLogger
    {
        internal static ILogger Logger { get; set; }

        private long _expectedRuntime;
        private string _commandLine;
        private readonly ITimekeeper _stopwatch;

        public bool IsRunning { get { return _stopwatch.IsRunning; } }

        public RuntimeLogger(ITimekeeper stopwatch)
        {
            if (Logger == null)
            {
                Logger = LogManager.GetLogger<RuntimeLogger>(this);
            }

            _stopwatch = stopwatch;
        }

        public RuntimeLogger() : this(new Timekeeper())
        {
        }

        public void Start(string commandLine, int expectedRuntime)
        {
            if ( !Logger.IsDebugEnabled && ! Logger.IsWarnEnabled)
            {
                return;
            }
            _expectedRuntime = expectedRuntime;
            _commandLine = commandLine.Trim();
            _stopwatch.Restart();
        }


        public void Stop()
        {
            if (!_stopwatch.IsRunning)
            {
                return;
            }

            _stopwatch.Stop();
            // The difference is positive when the command finishes faster than expected: an
            // expectation of 5 s with 6200 ms elapsed gives (5000 - 6200) / 1000 = -1.2.
            double diff = (_expectedRuntime * 1000 - _stopwatch.ElapsedMilliseconds) / 1000.0;

            // Differences of roughly one second or more count as big: -1.2 does, 0.5 does not.
            bool isBigDiff = Math.Abs(diff) > 0.999;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(_commandLine);
                string diffMessage = String.Format(CultureInfo.InvariantCulture,"  expected: {0} s, actual: {1} s ", _expectedRuntime, _stopwatch.ElapsedMilliseconds / 1000.0);

                // Big differences are padded with dashes to 50 characters so the diff stands out
                // in the debug log.
                if (isBigDiff)
                {
                    diffMessage = diffMessage.PadRight(50, '-');
                    diffMessage += String.Format(CultureInfo.InvariantCulture, " Diff: {0} s", diff);
                }

                Logger.Debug(diffMessage);
            }

            else if ( isBigDiff && Logger.IsWarnEnabled)
            {
                // With debug disabled, only big differences are logged, and they go out as a
                // single warning line.
                Logger.Warn(String.Format(CultureInfo.InvariantCulture,
                    "Timing Difference: {0} s, expected: {1} s, actual: {2} s - Command: \"{3}\"",
                    diff, _expectedRuntime, _stopwatch.ElapsedMilliseconds/1000.0, _commandLine));
            }
        }
    }
}
