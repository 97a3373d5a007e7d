/*
 * Represents one event-log entry, built either from a semicolon-separated line or from its parts.
 * It holds a time in thousandths of a second, a short event id and typed parameters. Items sort by
 * time, and equal times fall back to the Dual number at the end of the parameter text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class BlrFileEventLogItem : IComparable<BlrFileEventLogItem>
    {
        private readonly IReadOnlyCollection<BlrFileEventLogParameter> _parameters;

        public int EventTime { get; }

        /// <summary>
        /// For example, 1500 gives 1.5.
        /// </summary>
        public double EventTimeInSeconds => EventTime / 1000.0;

        public short EventId { get; }

        public string EventParameters { get; }

        public IEnumerable<BlrFileEventLogParameter> Parameters => _parameters;

        public BlrFileEventLogItem(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // time;eventId;parameter0;parameter1;...
            var parts = text.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);

            // parse
            EventTime = int.Parse(parts[0].Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture);
            // The split drops empty fields, so a line needs a time and an id or indexing throws;
            // the time field loses its first character, and non-numeric text or an id outside the
            // short range throws.
            EventId = short.Parse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture);

            var parameterStrings = parts.Skip(2).ToList();
            // Rejoining with ";" keeps the parameter text in order, minus empty fields, for
            // CompareTo to read the Dual suffix.
            EventParameters = string.Join(";", parameterStrings);
            _parameters = parameterStrings.Select(p => new BlrFileEventLogParameter(p)).ToList();
        }

        public BlrFileEventLogItem(short eventId, int eventTime, string eventParameters)
        {
            EventId = eventId;
            EventTime = eventTime;
            EventParameters = eventParameters ?? throw new ArgumentNullException(nameof(eventParameters));

            // Parameters are split the same way as in the line constructor.
            _parameters = eventParameters.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries).Select(p => new BlrFileEventLogParameter(p)).ToList();
        }

        public string GetValue(char parameterType)
        {
            // Null when no parameter has the type; SingleOrDefault throws when two have it.
            return _parameters.SingleOrDefault(p => p.ParameterType == parameterType)?.ParameterArgument;
        }

        public float? GetFloatValue(char parameterType)
        {
            var value = GetValue(parameterType);
            // Parsed with the invariant culture, so a point is the decimal separator.
            return value == null ? null : float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public int CompareTo(BlrFileEventLogItem other)
        {
            if (other == null)
            {
                // Any item sorts after null.
                return 1;
            }

            var value = EventTime.CompareTo(other.EventTime);

            // Two events at time 1500 ending in ":Dual 2" and ":Dual 1" put Dual 1 first; text
            // with neither suffix ranks 0, before both.
            if (value == 0)
            {
                // in rare cases 2 events have the same time; use the Dual number to order the events then
                return GetDualNumber(EventParameters).CompareTo(GetDualNumber(other.EventParameters));
            }

            return value;
        }

        private static int GetDualNumber(string eventParameters)
        {
            if (eventParameters.EndsWith(":Dual 1", StringComparison.Ordinal))
            {
                return 1;
            }

            if (eventParameters.EndsWith(":Dual 2", StringComparison.Ordinal))
            {
                return 2;
            }

            return 0;
        }
    }
}
