/*
 * Passes a message to the wrapped logger only when its level lies in the inclusive Min to Max
 * range; with Error and All as bounds, Error passes and anything below Error is dropped.
 */
using Solrato.Insight.Server.ApiPlugin;
using System;

namespace Solrato.Insight.Server
{
    public sealed class FilterLogger : ILogger
    {
        public FilterLogger(ILogger logger, LogLevel min, LogLevel max)
        {
            // A reversed range is rejected up front, because it would pass no level at all.
            if (min > max)
            {
                throw new ArgumentOutOfRangeException(nameof(min), "min must be less than or equal to max");
            }

            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Min = min;
            Max = max;
        }

        private ILogger Logger { get; }

        private LogLevel Min { get; }

        private LogLevel Max { get; }

        public bool IsLevelEnabled(LogLevel level)
        {
            return level >= Min && level <= Max;
        }

        public void Log(string message, LogLevel level = LogLevel.Info)
        {
            if (IsLevelEnabled(level))
            {
                Logger.Log(message, level);
            }
        }
    }
}
