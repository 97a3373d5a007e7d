/*
 * Keeps the latest usage values reported by the instrument, keyed case-insensitively, and renders
 * them for clients and for backup. TryParseAndAdd turns one semicolon-separated definition into an
 * entry, stamps it with a rising update index, and marks the dirty flags. GetSimplifiedUsageData
 * returns entries changed since a given index. The two formatting methods produce sectioned
 * key=value text. All access to the dictionary and counter is guarded by locking on the instance.
 * The backup sources lock the same object, so they can format and clear a dirty flag as one step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class InstrumentUsageLog
    {
        private static readonly Char[] FieldSeparators = { ';' };

        public enum UsageDataCategory
        {
            CurrentState,
            DateHistory
        }

        /// <summary>
        /// Keys differing only in case share one entry. A later definition replaces the earlier one
        /// and its casing.
        /// </summary>
        private readonly Dictionary<String, UsageEntry> _usageLog = new Dictionary<String, UsageEntry>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Rises by one for every accepted definition and is not reset by Clear, so indices issued
        /// after a Clear stay above earlier ones.
        /// </summary>
        private Int64 _updateIndexSource;

        public Boolean DirtyHistory { get; set; }
        public Boolean DirtyCurrentState { get; set; }

        /// <summary>
        /// Only the first character counts, case-insensitively, so "Timer" and "t" both give Timer.
        /// An empty or unrecognised field returns false.
        /// </summary>
        private static Boolean TryParseDataType(String definition, out UsageDataType dataType)
        {
            if (definition.StartsWith("C", StringComparison.OrdinalIgnoreCase))
            {
                dataType = UsageDataType.Counter;
                return true;
            }
            if (definition.StartsWith("D", StringComparison.OrdinalIgnoreCase))
            {
                dataType = UsageDataType.Date;
                return true;
            }
            if (definition.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                dataType = UsageDataType.Timer;
                return true;
            }
            dataType = UsageDataType.Counter;
            return false;
        }

        /// <summary>
        /// Expects key;value;type with optional further fields. "Runs;12;C" gives key Runs, value
        /// 12, Counter. With a split limit of 5, "K;0;D;x;a;b" yields a fifth token "a;b" that
        /// becomes the history. Fewer than three fields, a bad number or an unknown type rejects
        /// the line without changing anything.
        /// </summary>
        internal Boolean TryParseAndAdd(String definition)
        {
            var containsHistoryValue = false;

            var tokens = definition.Split(FieldSeparators, 5);

            if (tokens.Length < 3)
            {
                return false;
            }

            // Parsed with invariant culture as Int32, so a value beyond Int32 range fails here and
            // the definition is rejected.
            if (!Int32.TryParse(tokens[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var value))
            {
                return false;
            }
            if (!TryParseDataType(tokens[2], out var dataType))
            {
                return false;
            }
            var item = new UsageEntry
            {
                Key = tokens[0],
                Value = value,
                Timestamp = DateTime.UtcNow,
                DataType = dataType
            };
            // Only a non-blank fifth field counts as history. DirtyHistory is raised only in that
            // case, while DirtyCurrentState is raised for every accepted line.
            if (tokens.Length == 5 && !String.IsNullOrWhiteSpace(tokens[4]))
            {
                item.History = tokens[4];
                containsHistoryValue = true;
            }

            lock (this)
            {
                item.UpdateIndex = ++_updateIndexSource;
                _usageLog[item.Key] = item;

                DirtyCurrentState = true;

                if (containsHistoryValue)
                {
                    DirtyHistory = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns entries whose index is greater than sinceUpdateIndex, sorted by key, together
        /// with the current counter. With entries at indices 1, 2 and 3 and sinceUpdateIndex 2,
        /// only index 3 is returned along with 3, and passing that 3 next time returns only newer
        /// changes. The default 0 returns everything.
        /// </summary>
        public InstrumentDataUpdate<UsageDataItem> GetSimplifiedUsageData(Int64 sinceUpdateIndex = 0)
        {
            var usage = new List<UsageDataItem>();

            lock (this)
            {
                usage.AddRange(from item in _usageLog.Values where item.UpdateIndex > sinceUpdateIndex select new UsageDataItem(item.Key, item.Value, item.DataType, item.Timestamp, item.UpdateIndex));
                usage = usage.OrderBy(i => i.Key, StringComparer.OrdinalIgnoreCase).ToList();
                return new InstrumentDataUpdate<UsageDataItem>(usage, _updateIndexSource);
            }
        }

        /// <summary>
        /// Returns an empty string when the log is empty. Otherwise it writes [Counters], [Dates]
        /// and [Timers] in that order, each followed by key=value lines sorted by key. A header is
        /// written even when no entry has its type.
        /// </summary>
        public String GetInstrumentFormattedUsageData()
        {
            List<UsageEntry> usageData;

            lock (this)
            {
                usageData = new List<UsageEntry>(_usageLog.Values.OrderBy(i => i.Key, StringComparer.OrdinalIgnoreCase));
            }

            if (usageData.Count == 0)
            {
                return "";
            }

            var builder = new StringBuilder();
            builder.AppendLine("[Counters]");
            AppendUsageDataOfType(builder, usageData, UsageDataType.Counter);

            builder.AppendLine("[Dates]");
            AppendUsageDataOfType(builder, usageData, UsageDataType.Date);

            builder.AppendLine("[Timers]");
            AppendUsageDataOfType(builder, usageData, UsageDataType.Timer);

            return builder.ToString();
        }

        /// <summary>
        /// Returns an empty string unless some entry has history. Only Date entries are listed, so
        /// when only other types carry history the result is just the header line.
        /// </summary>
        public String GetInstrumentFormattedUsageHistory()
        {
            List<UsageEntry> usageData;

            lock (this)
            {
                usageData = new List<UsageEntry>(_usageLog.Values.OrderBy(i => i.Key, StringComparer.OrdinalIgnoreCase));
            }

            if (usageData.Count == 0)
            {
                return "";
            }

            var builder = new StringBuilder();
            if (!usageData.Any(i => i.HasHistory))
            {
                return "";
            }
            builder.AppendLine("[Dates-History]");
            foreach (var item in usageData.Where(i => i.DataType == UsageDataType.Date && i.HasHistory))
            {
                builder.AppendLine(FormattableString.Invariant($"{item.Key}={item.History}"));
            }

            return builder.ToString();
        }

        private static void AppendUsageDataOfType(StringBuilder builder, IEnumerable<UsageEntry> usageData, UsageDataType dataType)
        {
            foreach (var item in usageData.Where(i => i.DataType == dataType))
            {
                builder.AppendLine(FormattableString.Invariant($"{item.Key}={item.Value}"));
            }
        }

        /// <summary>
        /// Both dirty flags are reset, so a backup source reports nothing to save until new data
        /// arrives.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                _usageLog.Clear();
                DirtyCurrentState = false;
                DirtyHistory = false;
            }
        }

        private class UsageEntry
        {
            public String Key { get; set; }
            public Int32 Value { get; set; }
            public Int64 UpdateIndex { get; set; }
            public DateTime Timestamp { get; set; }
            public UsageDataType DataType { get; set; }
            public String History { get; set; }
            public Boolean HasHistory => !String.IsNullOrWhiteSpace(History);
        }
    }
}
