/*
 * Maps each spreadsheet value format to the column type and setting used when that value is
 * written to an exported sheet. Every case returns a new settings object, and unlisted formats
 * fall back to a string column.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
	internal static class ColumnSettingsConverter
	{
		public static SpreadsheetDataColumnSettings ToDataColumnSettings(ValueFormatType valueFormatType)
		{
			switch (valueFormatType)
			{
				// The four exponential and reaction-parameter formats share a single numeric
				// setting of 11.
				case ValueFormatType.ExponentialCurveFitErrors:
				case ValueFormatType.ExponentialParameter:
				case ValueFormatType.ExponentialParameterTwoDecimals:
				case ValueFormatType.KreactionParameter:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 11);
				case ValueFormatType.OneDecimal:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 1);
				// This is the only case that passes a format string rather than an integer.
				case ValueFormatType.NumberWithCaption:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, "0.0");
				case ValueFormatType.TwoDecimals:
				case ValueFormatType.ConcentrationParameter:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 2);
				case ValueFormatType.NoDecimals:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 0);
				// Any enum value not named above, such as Default, becomes a string column with
				// setting 49 instead of raising an error.
				default:
					return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.String, 49);
			}
		}
	}
}
