/*
 * Handles the "CreateReport" callback. It looks up a named report definition and template, has the
 * generator calculate an evaluator from the run data, and renders it. The rendered RTF text is
 * stored as result XML in the run, and a report-updated event is raised. Each failing stage ends
 * the command with its own code under 65100: 5 for argument count, 6 for unknown report, 7 for
 * null evaluator and 8 for null rendering.
 */
using System.Globalization;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class CreateReportCallback : MethodCallbackBase
    {
        private readonly IReportGenerator _reportGenerator;
        private readonly ToolDefinitions _toolDefinitions;
        private readonly ILogger _logger;

        public override MethodCallbackBase CreateInstance()
        {
            // The copy gets a new AggregateReportGenerator rather than the generator injected into
            // this instance.
            return new CreateReportCallback(new AggregateReportGenerator(), _toolDefinitions);
        }

        public CreateReportCallback(IReportGenerator reportGenerator, ToolDefinitions toolDefinitions)
        {
            _reportGenerator = reportGenerator;
            _toolDefinitions = toolDefinitions;
            _logger = LogManager.GetLogger(this);
        }

        public override void Start(IInstrumentCallback callback, IRunService runServic, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {/* CALLBACK "CreateReport" $Report */
            if (callback.Arguments.Count != 1)
            {
                callback.ExitCommand(65100, 5);
                return;
            }

            var reportName = callback.Arguments[0];
            if (!_toolDefinitions.TryGetReport(reportName, out var report))
            {
                // The report name is written twice into the message, since both placeholders are
                // {0}.
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "\"CALLBACK CreateReport {0}\" could not find the report definition {0}", reportName));
                callback.ExitCommand(65100, 6);
                return;
            }

            // A null evaluator is treated as a calculation failure. Rendering is never attempted.
            var evaluator = _reportGenerator.CalculateReport(report.Definition, runData);
            if(null == evaluator)
            {
                callback.ExitCommand(65100, 7);
                return;
            }

            var results = _reportGenerator.GenerateReport(evaluator, report.Template, runData.Name);
            if(null == results)
            {
                callback.ExitCommand(65100, 8);
                return;
            }

            // Any previous RunData is overwritten. The XML is built from the RTF text even when
            // the HTML generator did the rendering, and it is stored before listeners are
            // notified.
            runData.RunData = _reportGenerator.BuildResultXml( results.RtfReport, "Report");
            eventRaiser.FireToolReportUpdated(results);
            callback.ExitCommand();
        }
    }
}
