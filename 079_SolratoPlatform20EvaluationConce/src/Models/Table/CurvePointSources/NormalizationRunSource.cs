/*
 * Supplies a table column of each curve's channel normalization run number, read from the point
 * value provider by curve key, marked numeric and shown with no decimals.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
	/// <inheritdoc />
	public class NormalizationRunSource : ICurvePointSource
	{
		private readonly IPointValueProvider _pointValueProvider;

		/// <summary>
		/// </summary>
		public NormalizationRunSource(IPointValueProvider pointValueProvider)
		{
			_pointValueProvider = pointValueProvider;
		}

		/// <inheritdoc />
		public bool IsNumeric => true;

		/// <inheritdoc />
		public ValueFormatType ValueFormatType => ValueFormatType.NoDecimals;

		/// <inheritdoc />
		public object ValueFor(ICurveModel curve)
		{
			// Read anew from the provider on each call and boxed as an object for the table.
			return _pointValueProvider.GetChannelNormalizationRunNumber(curve.CurveKey);
		}
	}
}
