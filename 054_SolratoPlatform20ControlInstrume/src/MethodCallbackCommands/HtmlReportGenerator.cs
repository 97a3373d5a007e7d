/*
 * Evaluates a report definition against run data and turns the evaluation into HTML report data.
 * CalculateReport runs a BatchEvaluator over the definition text and a Result built from the run.
 * GenerateReport then passes that evaluator and a template file to HtmlReport and converts the
 * evaluator's results into report folder data. Both log any exception and return null, so callers
 * must check for null. BuildResultXml wraps a result string and a page sequence in a small XML
 * element.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Text.RTFReportGenerator;
using Solrato.Platform20.Text.RTFReportGenerator.Html;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class HtmlReportGenerator : IReportGenerator
    {
        private readonly string _assemblyFolder;
        private readonly ILogger _logger;

        public HtmlReportGenerator()
        {
            // CodeBase is a URI, so LocalPath turns it into a file system path before the
            // directory is taken.
            _assemblyFolder = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            // GetDirectoryName returns null for a root path, in which case the folder becomes an
            // empty string.
            _assemblyFolder = Path.GetDirectoryName(_assemblyFolder) ?? "";
            _logger = LogManager.GetLogger<HtmlReportGenerator>(this);
        }

        public HtmlReportGenerator(string assemblyFolder)
        {
            _assemblyFolder = assemblyFolder;
            _logger = LogManager.GetLogger<HtmlReportGenerator>(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public BatchEvaluator CalculateReport(string definitionFile, Run runData)
        {
            try
            {
                // definitionFile holds the definition text itself, not a path; it is read through
                // a StringReader.
                using (var reader = new StringReader(definitionFile))
                {
                    var result = new Result(runData);
                    var batch = new BatchEvaluator(reader, result);
                    // Run fills the evaluator's results before it is returned, and GenerateReport
                    // reads them from evaluator.Results.
                    batch.Run();

                    return batch;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return null;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ToolReportUpdatedEventArgs GenerateReport(BatchEvaluator evaluator, string templateFile, string runName)
        {
            try
            {
                // Only the template file is given; the first argument is empty and the third is
                // null.
                var report = new HtmlReport("", templateFile, null);

                var generateFinalReport = report.GenerateFinalReportHtml(evaluator, new ReportTemplateLog());
                var reportResult = ResultItemToReportFolderConverter.Convert(evaluator.Results);
                // The event carries the final HTML, an empty list of extra files and the converted
                // result folders.
                return new ToolReportUpdatedEventArgs(generateFinalReport, new string[0], reportResult);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return null;
            }
        }

        public string BuildResultXml(string result, string currentPageSequence)
        {
            // A null result becomes an empty CDATA section, and CDATA keeps any markup in the
            // result as text instead of parsing it into XML.
            var runDataElem = new XElement("runData",
                                           new XElement("pageSequence", currentPageSequence),
                                           new XElement("result", new XCData(result ?? "")));

            return runDataElem.ToString();
        }
    }
}
