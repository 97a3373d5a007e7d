/*
 * Registers report definitions under short-lived session names in the tool definitions pipeline
 * stage and removes them again. MaintenanceService starts a session before a run, and
 * RunSessionProxy ends it when the run is ready or when queueing fails.
 */
using System;
using System.Globalization;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.GriffinServices
{
    public class ReportDefinitionFileManager : IReportDefinitionFileManager
    {
        private readonly IPipelineStage<ToolDefinitions> _toolDefinitions;
        /// <summary>
        /// Holds the last number used in a session name. It stays in the range 0 to 99.
        /// </summary>
        private int _lastSessionId;
        private const int MaxSessions = 100;
        private const string NamePrefix = "Service-";

        public ReportDefinitionFileManager(IPipelineStage<ToolDefinitions> toolDefinitions)
        {
            _toolDefinitions = toolDefinitions;
        }

        public string StartNewReportSession(ToolReportDefinition definition)
        {
            // An empty string stands for "no session", and EndReportSession ignores it.
            if (definition == null || string.IsNullOrWhiteSpace(definition.ReportDefinition))
            {
                // If the method does not create any report, there is no need for definition or session
                return "";
            }

            // The counter wraps at MaxSessions: the first call gives 1, and after 99 the next call
            // gives (99 + 1) % 100 = 0, so names run through "Service-0" to "Service-99".
            _lastSessionId = (_lastSessionId + 1) % MaxSessions;

            string sessionName = NamePrefix + _lastSessionId.ToString(NumberFormatInfo.InvariantInfo);

            _toolDefinitions.GetValue().AddReport(sessionName,
                new Interfaces.MultiSystem.ToolReport(sessionName,
                definition.ReportDefinition, definition.ReportTemplate ?? ""));

            return sessionName;
        }

        public void EndReportSession(string sessionName)
        {
            if (string.IsNullOrWhiteSpace(sessionName))
            {
                // Nothing to remove
                return;
            }

            // Only names carrying the prefix are removed; the check ignores case. Any other
            // non-blank name throws.
            if (!sessionName.StartsWith(NamePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Bad session name", "sessionName");
            }
            _toolDefinitions.GetValue().RemoveReport(sessionName);
        }
    }
}
