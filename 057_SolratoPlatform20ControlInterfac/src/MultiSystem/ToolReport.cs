using System;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// A tool report
    /// </summary>
    public sealed class ToolReport
    {
        /// <summary>
        /// Constructor of a tool report
        /// </summary>
        /// <param name="reportName">name of the report</param>
        /// <param name="definition">definition</param>
        /// <param name="template">template</param>
        public ToolReport(string reportName, string definition, string template)
        {
            // All three strings are required. Empty strings are accepted.
            ReportName = reportName ?? throw new ArgumentNullException(nameof(reportName));
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            Template = template ?? throw new ArgumentNullException(nameof(template));
        }

        /// <summary>
        /// The report name
        /// </summary>
        public string ReportName { get; }

        /// <summary>
        /// The report definition
        /// </summary>
        public string Definition { get; }

        /// <summary>
        /// The report template
        /// </summary>
        public string Template { get; }
    }
}
