using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Text.RTFReportGenerator;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
	/// <summary>
	/// Creates reports
	/// </summary>
	public interface IReportGenerator
	{
		/// <summary>
		/// Calculates a batch evaluator that reads a report definition XML file and and %Run% instance and
		/// generates all the necessary variables that can be used in an rtf template file.
		/// </summary>
		/// <param name="definitionFile">The report definition File to read.</param>
		/// <param name="runData">The current <see cref="Run"/> instance to use for creating the item info..</param>
		/// <returns>The <see cref="BatchEvaluator"/> object if successful, null if failed.
		/// Also throws <see cref="ReportCalculationExceptions"/> on errors.</returns>
		BatchEvaluator CalculateReport(string definitionFile, Run runData);

		/// <summary>
		/// Creates an RTF text string for the template that is maintained in the database
		/// for the current method.
		/// </summary>
		/// <param name="evaluator">This is the item that has been calculated from a definition XML file.</param>
		/// <param name="templateFile">The file name of the template to read from disk</param>
		/// <param name="runName">The name of the method run.</param>
		/// <returns>The create report event arguments for the UI to displau</returns>
		ToolReportUpdatedEventArgs GenerateReport(BatchEvaluator evaluator, string templateFile, string runName);

		/// <summary>
		/// Builds the result xml that is for storing the result in the database
		/// </summary>
		/// <param name="result">The string of the serialized reports</param>
		/// <param name="currentPageSequence">the current page sequence of the create report command</param>
		/// <returns>An xml string that is to be stored in the result table.</returns>
		string BuildResultXml(string result, string currentPageSequence);
	}
}
