/*
 * Turns a double into table text through ValueFormatter, blanking values that cannot be shown as
 * numbers.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
	public static class CurveAnalysisValueDisplay
	{
		public static string TableValueDouble2String(double value, ValueFormatType type = ValueFormatType.ThreeDigitsFixedPointOrScientific)
		{
			// NaN and both infinities become an empty cell.
			if (double.IsNaN(value) || double.IsInfinity(value)) return "";
			return ValueFormatter.Format(value, type);
		}

	}
}
