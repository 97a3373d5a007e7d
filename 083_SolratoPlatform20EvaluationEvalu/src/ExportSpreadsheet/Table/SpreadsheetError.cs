/*
 * A single shared marker value: putting SpreadsheetError.Value in a table row makes TableHandler
 * write an error cell there.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
	using System.Diagnostics.CodeAnalysis;

	public sealed class SpreadsheetError
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SpreadsheetError class is immutable.")]
		public static readonly SpreadsheetError Value = new SpreadsheetError();

		private SpreadsheetError() { }
	}
}
