/*
 * Holds the tool id strings and converts between them and reminder tool types. GetToolTypeFromId
 * maps a started tool back to the reminder it satisfies. GetToolIdFromReminderType goes the other
 * way and picks the id variant suited to the instrument type.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models
{
    public static class InstrumentActionAddItemUtilities
    {
        /// <summary>
        /// Paired constants give the id for each instrument family, and the Series 1 variants are
        /// the ones chosen for Series 1 instrument types.
        /// </summary>
        public const string ToolIdDesorb = "Desorb112";
        public const string ToolIdDesorbAndSanitize = "Sanitize112";
        public const string ToolIdDesorbSeries1 = "Desorb114";     // Series 1+
        public const string ToolIdDesorbAndSanitizeSeries1 = "Sanitize114";    // Series 1+
        public const string ToolIdGETerminal = "GETerminal";
        public const string ToolIdDipCheck = "DipCheck";
        public const string ToolIdNormalize = "Normalize";
        public const string ToolIdChangeAllSolutions = "ChangeAll112";
        public const string ToolIdChangeAllSolutionsSeries1 = "ChangeAll114";     // Series 1+
        public const string ToolIdRefresh = "Refresh112";
        public const string ToolIdRefreshSeries1 = "Refresh114";   // Series 1+
        public const string ToolIdSystemCheck = "SystemCheck112";
        public const string ToolIdSystemCheckSeries1 = "SystemCheck114";   // Series 1+
        public const string ToolIdShutdown = "Shutdown112";
        public const string ToolIdShutdownSeries1 = "Shutdown114";   // Series 1+
        public const string ToolIdWait = "Wait";
        public const string ToolIdBufferConfiguration = "BufferConfig";


        /// <summary>
        /// Both variants of an id map to the same type, for example "Desorb114" and "Desorb112"
        /// both give Desorb. Any other id, including null, falls to the discard and gives Unknown.
        /// </summary>
        public static ReminderToolType GetToolTypeFromId(string toolId)
        {
            return toolId switch
            {
                ToolIdDesorb or ToolIdDesorbSeries1 => ReminderToolType.Desorb,
                ToolIdDesorbAndSanitize or ToolIdDesorbAndSanitizeSeries1 => ReminderToolType.DesorbAndSanitize,
                _ => ReminderToolType.Unknown,
            };
        }

        /// <summary>
        /// As a round trip, Desorb on a Series 1 instrument gives "Desorb114", which
        /// GetToolTypeFromId maps back to Desorb.
        /// </summary>
        public static string GetToolIdFromReminderType(ReminderToolType reminderToolType, InstrumentType instrumentType)
        {
            switch (reminderToolType)
            {
                case ReminderToolType.DesorbAndSanitize:
                    return instrumentType.IsSeries1InstrumentType() ? ToolIdDesorbAndSanitizeSeries1 : ToolIdDesorbAndSanitize;
                case ReminderToolType.Desorb:
                    return instrumentType.IsSeries1InstrumentType() ? ToolIdDesorbSeries1 : ToolIdDesorb;
            }
            // Reached for Unknown or any other type without a desorb tool.
            return string.Empty;
        }
    }
}
