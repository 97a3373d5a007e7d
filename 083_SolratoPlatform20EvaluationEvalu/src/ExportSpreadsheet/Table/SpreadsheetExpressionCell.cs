/*
 * Holds a spreadsheet cell's text alongside an optional numeric value; both are set once by the
 * constructor and cannot change afterwards.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
    public sealed class SpreadsheetExpressionCell
    {
        public string TextValue { get; }
        public double? NumericValue { get; }

        public SpreadsheetExpressionCell(string textValue, double? numericValue)
        {
            TextValue = textValue;
            NumericValue = numericValue;
        }
    }
}
