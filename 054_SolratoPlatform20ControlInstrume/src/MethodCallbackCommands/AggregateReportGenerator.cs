/*
 * Routes report work between an RTF generator and an HTML generator. Report calculation and result
 * XML always go through the RTF generator. Only the rendering step switches to HTML, and only when
 * the template text contains both marker comments.
 */
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Text.RTFReportGenerator;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class AggregateReportGenerator : IReportGenerator
    {
        /// <summary>
        /// Each aggregate creates its own pair of generators, so instances share no generator
        /// state.
        /// </summary>
        private IReportGenerator Rtf { get; } = new ReportGenerator();
        private IReportGenerator Html { get; } = new HtmlReportGenerator();

        public BatchEvaluator CalculateReport(string definitionFile, Run runData)
        {
            return Rtf.CalculateReport(definitionFile, runData);
        }

        public ToolReportUpdatedEventArgs GenerateReport(BatchEvaluator evaluator, string templateFile, string runName)
        {
            // The template string passed in is itself scanned for the markers before rendering is
            // dispatched.
            return (TextIsHtmlTemplate(templateFile) ? Html : Rtf).GenerateReport(evaluator, templateFile, runName);
        }

        /// <summary>
        /// Both markers must be present. A template with just one of them is rendered by the RTF
        /// generator.
        /// </summary>
        private static bool TextIsHtmlTemplate(string text)
        {
            return text.Contains("<--! STYLESHEET BEGINS HERE -->") &&
                   text.Contains("<--! TEMPLATE BEGINS HERE -->");
        }

        public string BuildResultXml(string result, string currentPageSequence)
        {
            return Rtf.BuildResultXml(result, currentPageSequence);
        }
    }
}
