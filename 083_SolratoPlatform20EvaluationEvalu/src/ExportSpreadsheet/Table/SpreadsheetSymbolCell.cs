namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
	/// <summary>
	/// A table value written as a number with a comparison symbol in front, e.g. "&gt; 1.20E-04";
	/// NotAvailable leaves the cell empty.
	/// </summary>
	public class SpreadsheetSymbolCell
	{
		public SpreadsheetSymbolCell(double? value, SpreadsheetSymbol symbol)
		{
			Value = value;
			Symbol = symbol;
		}

		public double? Value { get; }

		public SpreadsheetSymbol Symbol { get; }
	}
}
