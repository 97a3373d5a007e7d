/*
 * Records run usage statistics by queuing usage-log commands on an instrument starter. Creating
 * RunUsageDataManager counts a run and starts timing it. Disposing it stops a still-running
 * command, classifies the run from the RunContext as aborted, failed or successful, queues the
 * matching counter command and disposes the starter. UsageDataDefinitions holds the counter names
 * and builds the cycle-level command text.
 */
using System;
using Solrato.Platform20.Control.MethodRun.Instrument;

namespace Solrato.Platform20.Control.MethodRun.UsageData
{
    class RunUsageDataManager : IDisposable
    {
        private readonly RunContext _context;
        private readonly IInstrumentStart _starter;

        public RunUsageDataManager(RunContext context, IInstrumentStart instrumentStarter)
        {
            _context = context;
            _starter = instrumentStarter;

            instrumentStarter.QueueOrStartCommand(UsageDataDefinitions.CommandIncrementUsageCount + UsageDataDefinitions.RunCount);
            instrumentStarter.QueueOrStartCommand(UsageDataDefinitions.CommandMeasureUsageTime +  UsageDataDefinitions.RunTime);
        }

        public void Dispose()
        {
            // Stop the time measurement if it is still running
            if (_starter.IsRunning)
            {
                _starter.Kill();
            }
            string runCountUsageLogParam;
            // Abort is checked first, so an aborted run that also has an error exit code counts
            // only as an abort.
            if (_context.WasRunAborted())
            {
                runCountUsageLogParam = UsageDataDefinitions.RunAbortCount;
            }
            else if (_context.ExitCode.IsError)
            {
                runCountUsageLogParam = UsageDataDefinitions.RunErrorCount;
            }
            else
            {
                runCountUsageLogParam = UsageDataDefinitions.RunSuccessCount;
            }
            // Reset comes before the final counter command, and the starter is disposed right
            // after queuing it.
            _starter.Reset();
            _starter.QueueOrStartCommand(UsageDataDefinitions.CommandIncrementUsageCount + runCountUsageLogParam);
            _starter.Dispose();
        }
    }

    class UsageDataDefinitions
    {
        /// <summary>
        /// Every key shares the "Run." prefix; for example, RunErrorCount is "Run.ErrorCount".
        /// </summary>
        private const string UsageDataPrefix = "Run.";
        private const string UsageDataCyclePrefix = UsageDataPrefix + "Cycle"; 
        public const string RunTime = UsageDataPrefix + "Time"; 
        public const string RunCount = UsageDataPrefix + "Count"; 
        public const string RunErrorCount = UsageDataPrefix + "ErrorCount";
        public const string RunAbortCount = UsageDataPrefix + "AbortCount";
        public const string RunSuccessCount = UsageDataPrefix + "SuccessCount";
        public const string CycleTime = UsageDataPrefix + "CycleTime"; 
        public const string CycleCount = UsageDataPrefix + "CycleCount";
        public const string CommandMeasureUsageTime = "UsageLog -m ";
        public const string CommandIncrementUsageCount = "UsageLog -a ";

        /// <summary>
        /// With hz "10Hz" this gives "Run.Cycle10HzTime".
        /// </summary>
        public static string CycleDataCollectionTime(string hz)
        {
            return UsageDataCyclePrefix + hz + "Time";
        }

        public static string CycleDataCollectionCount(string hz)
        {
            return UsageDataCyclePrefix + hz + "Count";
        }

        /// <summary>
        /// Builds newline-separated commands: a per-rate time and count pair when the sample
        /// interval is valid, then the general cycle time and count pair. The last line has no
        /// trailing newline.
        /// </summary>
        public static string GetCompiledUsageDataCommands(uint sensorgramDeltaTimeMillis)
        {
            System.Text.StringBuilder command = new System.Text.StringBuilder();

            // The 1 to 1000 ms range excludes 0 before the integer division 1000 / delta, which
            // turns 100 ms into "10Hz", 300 ms into "3Hz" and 1000 ms into "1Hz".
            if (sensorgramDeltaTimeMillis > 0 && sensorgramDeltaTimeMillis <= 1000)
            {
                // Turn the delta time into a Hz value.
                string hz = string.Format("{0:0}Hz", 1000 / sensorgramDeltaTimeMillis);

                command.Append("+*");
                command.Append(CommandMeasureUsageTime);
                command.Append(CycleDataCollectionTime(hz));
                command.AppendLine(" -s");

                command.Append("*");
                command.Append(CommandIncrementUsageCount);
                command.Append(CycleDataCollectionCount(hz));
                command.AppendLine(" -s");
            }

            command.Append("+*");
            command.Append(CommandMeasureUsageTime);
            command.Append(CycleTime); 
            command.AppendLine(" -s");

            command.Append("*");
            command.Append(CommandIncrementUsageCount);
            command.Append(CycleCount);
            command.Append(" -s");

            return command.ToString();
        }
    }
}
