using System;
using System.Collections.Specialized;
using Solrato.Platform20.Common.Expressions;
namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Exported interface for access to a result file.
	/// </summary>
	public interface IResult
	{
		/// <summary>
		/// Get environment name and version.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">parameter list.</param>
		/// <returns>string token.</returns>
		Token GetEnv(ExpressionEvaluator caller, TokenArray parameterArray);
		/// <summary>
		/// GetBagItem gets new compatible bag items.
		/// </summary>
		/// <param name="applicationDataStreamName">Name of the bag.</param>
		/// <param name="bagName">Name of the user bag as specified by user in Report Designer.</param>
		/// <param name="keyName">Bag key name pointing to the targeted value.</param>
		/// <returns>Token.</returns>
		Token GetBagItem(string applicationDataStreamName, string bagName, string keyName);
		/// <summary>
		/// GetBagItem gets new compatible bag items.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">parameter list.</param>
		/// <returns>the bag key value.</returns>
		/// <remarks>
		/// GetBagItem Parameters
		/// Name of the bag
		/// Name of the user bag as specified by user in Report Designer.
		/// Bag key name pointing to the targeted value. 
		/// </remarks>
		Token GetBagItem(ExpressionEvaluator caller, TokenArray parameterArray);
		/// <summary>
		///  Gets the value of a cycle event item.
		/// </summary>
		/// <param name="cycle">Cycle number, from 1 and up.</param>
		/// <param name="eventId">Event type index character, such as '5' for injection events.</param>
		/// <param name="eventIndex">Event index, from 1 and up.</param>
		/// <param name="parameterId">Parameter identifier character.</param>
		/// <returns>Event item as string.</returns>
		string GetCycleEventParameter(int cycle, int eventId, int eventIndex, Char parameterId);

		/// <summary>
		/// Get Cycle Event parameter value.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">token array containing parameters.</param>
		/// <returns>token containing cycle event string.</returns>
		/// <remarks>
		/// GetCycleEventParameter Parameters
		/// Cycle number, from 1 and up.
		/// Event identifier character, such as '5' for injection events.
		/// Event index, from 1 and up.
		/// Parameter identifier character, such as 'C' for concentration, etc.
		/// </remarks>
		Token GetCycleEventParameter(ExpressionEvaluator caller, TokenArray parameterArray);

		/// <summary>
		/// How many events of a certain type the result file contains?
		/// </summary>
		/// <param name="cycle">Cycle number, from 1 and up.</param>
		/// <param name="eventId">Event type index character, such as '5' for injection events.</param>
		/// <returns>Number of events of specified type.</returns>
		int GetCycleEventCount(int cycle, int eventId);

		/// <summary>
		/// How many events of a certain type the result file contains?
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">token array containing parameters.</param>
		/// <returns>Number of events of specified type.</returns>
		/// <remarks>
		/// GetCycleEventCount Parameters
		/// Cycle number, from 1 and up.
		/// Event type index character, such as '5' for injection events.
		/// </remarks>
		Token GetCycleEventCount(ExpressionEvaluator caller, TokenArray parameterArray);

		/// <summary>
		/// GetFileTag gets file tags from loaded Result file.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">parameter list.</param>
		/// <returns>Token.</returns>
		Token GetFileTag(ExpressionEvaluator caller, TokenArray parameterArray);

		/// <summary>
		/// GetResultBagItem gets new compatible bag items.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">parameter list.</param>
		/// <returns>the bag key value.</returns>
		Token GetResultBagItem(ExpressionEvaluator caller, TokenArray parameterArray);

		/// <summary>
		/// GetRunData gets result file run data values.
		/// </summary>
		/// <param name="caller">expression evaluator.</param>
		/// <param name="parameterArray">parameter list.</param>
		/// <returns>Return the value.</returns>
		Token GetRunData(ExpressionEvaluator caller, TokenArray parameterArray);

		/// <summary>
		/// Report Point Table.
		/// </summary>
		ReportPointTable ReportPointTable { get; set; }

		/// <summary>
		/// Area Point Table.
		/// </summary>
		ReportPointTable AreaPointTable { get; set; }

		/// <summary>
		/// Returns the bag name from each result file loaded.
		/// </summary>
		StringCollection FileTags { get; }

		/// <summary>
		/// Save the results to a variable file.
		/// </summary>
		/// <param name="useFileName">Name of the variable file to save to.</param>
		void SaveAs(string useFileName);
	}	
}
