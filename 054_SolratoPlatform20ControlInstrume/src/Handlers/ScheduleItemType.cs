/*
 * Turns the instrument's usage-alert text into schedule items. Parse splits the output into lines,
 * and ParseLine validates the "id;type;level;message" fields of each line. ParseLine rejects bad
 * numbers, unknown enum values and blank messages with FormatException, and adds an ignore command
 * for user-type items. ScheduleItem is the immutable record that results, apart from
 * NotificationId.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces.Defines;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// NotificationId is the only settable property. ScheduleNotificationManager assigns it from
    /// the item Id.
    /// </summary>
    internal class ScheduleItem
    {
        public ScheduleItemType ScheduleType { get; private set; }
        public int Id { get; private set; }
        public NotificationLevel Level { get; private set; }
        public string Message { get; private set; }
        public string IgnoreCommand { get; private set; }
        public Guid NotificationId { get; set; }

        /// <summary>
        /// Items built with this overload have no ignore command.
        /// </summary>
        public ScheduleItem(ScheduleItemType scheduleType, int id, NotificationLevel level, string message)
            : this(scheduleType, id, level, message, null)
        {

        }

        public ScheduleItem(ScheduleItemType scheduleType, int id, NotificationLevel level, string message, string ignoreCommand)
        {
            ScheduleType = scheduleType;
            Id = id;
            Level = level;
            Message = message;
            IgnoreCommand = ignoreCommand;
        }
    }

    internal static class ScheduleItemParser
    {
        public static System.Collections.Generic.IEnumerable<ScheduleItem> Parse(string instrumentData)
        {
            var parsedAlerts = new System.Collections.Generic.List<ScheduleItem>();
            // Each CR or LF character is a separator, and empty entries are removed. CRLF, bare LF
            // and blank lines therefore all work, and empty input gives an empty list.
            var lines = instrumentData.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                parsedAlerts.Add(ParseLine(line));
            }

            return parsedAlerts;
        }

        internal static ScheduleItem ParseLine(string line)
        {
            // Format: id;type;level;message
            var parts = line.Split(new[] { ';' }, 4);
            // The limit of four lets the message contain semicolons. For example, "3;1;2;a;b"
            // yields the message "a;b". Fewer than four fields is rejected.
            if (parts.Length != 4)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid number of fields 'id;type;level;message' is required, but got: " + line));
            }

            // int.Parse throws FormatException for non-numeric text and OverflowException for
            // values outside the int range.
            int id = int.Parse(parts[0], NumberFormatInfo.InvariantInfo);
            int typeAsInt = int.Parse(parts[1], NumberFormatInfo.InvariantInfo);
            // None is a defined value but is still rejected as a type.
            if (!Enum.IsDefined(typeof(ScheduleItemType), typeAsInt) || typeAsInt == (int)ScheduleItemType.None)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid schedule item type: {0}", typeAsInt));
            }

            var type = (ScheduleItemType)typeAsInt;

            int levelAsInt = int.Parse(parts[2], NumberFormatInfo.InvariantInfo);
            if (!Enum.IsDefined(typeof(NotificationLevel), levelAsInt))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid level: {0}", levelAsInt));
            }

            var level = (NotificationLevel)levelAsInt;
            // A literal backslash followed by n becomes a line break before trimming. For example,
            // "Check\nfilter" becomes two lines.
            var msg = parts[3].Replace("\\n", "\r\n").Trim();
            if (string.IsNullOrWhiteSpace(msg))
            {
                throw new FormatException("Invalid message, contains only white space");
            }

            string ignoreCommand = null;
            // Only User and UserAndServiceResets items get an ignore command. For example, id 7
            // gives "GetUsageAlerts i -i7".
            if (type == ScheduleItemType.User || type == ScheduleItemType.UserAndServiceResets)
            {
                ignoreCommand = string.Format(CultureInfo.InvariantCulture, "GetUsageAlerts i -i{0}", id);
            }

            return new ScheduleItem(type, id, level, msg, ignoreCommand);
        }
    }
}
