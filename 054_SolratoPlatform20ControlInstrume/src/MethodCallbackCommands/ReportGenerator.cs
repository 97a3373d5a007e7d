/*
 * Turns a run into a report in two steps. CalculateReport builds a Result from the run and feeds
 * the definition text through a BatchEvaluator. GenerateReport takes that evaluator and renders an
 * RTF report from a template, plus a folder tree of the evaluator's results, packed into event
 * args. Both steps log any exception and return null instead of throwing, so a caller must check
 * for null before passing the evaluator on. BuildResultXml stands apart and only wraps a result
 * string and a page sequence in XML.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Text.RTFReportGenerator;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
	internal class ReportGenerator : IReportGenerator
	{
		#region Fields

		private ILogger _logger;

		#endregion

		#region Construction
		public ReportGenerator()
		{
			_logger = LogManager.GetLogger<ReportGenerator>(this);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Initialize, load, and run through a BatchEvaluator
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public BatchEvaluator CalculateReport(string definitionFile, Run runData)
		{
			try
			{
				// The definition arrives as text, not as a file path, and is read through a
				// StringReader that is disposed when this block ends, after Run has completed.
				using (var sReader = new StringReader(definitionFile))
				{
					var result = new Result(runData);

					var evaluator = new BatchEvaluator(sReader, result);
					evaluator.Run();

					// The evaluator is returned rather than the report, so its Results can later
					// be handed to GenerateReport.
					return evaluator;
				}
			}
			catch (Exception e)
			{
				_logger.Error(e);
				return null;
			}
		}

		/// <summary>
		/// Take a BatchEvaluator object and return an EventArgs object that contains a RichText string
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public ToolReportUpdatedEventArgs GenerateReport(BatchEvaluator evaluator, string templateFile, string runName)
		{
			try
			{
				// Generate report
				var rtfReport = new RtfReport(templateFile, false, runName, evaluator);

				//Convert report from ToolBox's internal presentation model to CRF+ model
				var reportContents = ResultItemToReportFolderConverter.Convert(evaluator.Results);

				var eventArgs = new ToolReportUpdatedEventArgs(rtfReport.RtfText, rtfReport.RtfPages, reportContents);
				return eventArgs;
			}
			catch (Exception e)
			{
				_logger.Error(e);
				return null;
			}		
		}

		public string BuildResultXml(string result, string currentPageSequence)
		{
		    // A null result becomes an empty CDATA section, and CDATA keeps markup characters
		    // unescaped; e.g. result "a<b" with sequence "2" gives runData holding pageSequence 2
		    // and result with CDATA a<b.
		    return new System.Xml.Linq.XElement("runData",
		        new System.Xml.Linq.XElement("pageSequence", currentPageSequence),
		        new System.Xml.Linq.XElement("result", new System.Xml.Linq.XCData(result ?? ""))
		        ).ToString();
		}
		#endregion
	}
}
