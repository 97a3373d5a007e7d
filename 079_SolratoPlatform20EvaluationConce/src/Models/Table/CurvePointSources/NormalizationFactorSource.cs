/*
 * Supplies a table column of each curve's channel normalization factor, read from the point value
 * provider by curve key, marked numeric and formatted with three digits, fixed point or
 * scientific.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
	/// <inheritdoc />
	public class NormalizationFactorSource : ICurvePointSource
	{
		private readonly IPointValueProvider _pointValueProvider;

		/// <summary>
		/// </summary>
		public NormalizationFactorSource(IPointValueProvider pointValueProvider)
		{
			_pointValueProvider = pointValueProvider;
		}

		/// <inheritdoc />
		public bool IsNumeric => true;

		/// <inheritdoc />
		public ValueFormatType ValueFormatType => ValueFormatType.ThreeDigitsFixedPointOrScientific;

		/// <inheritdoc />
		public object ValueFor(ICurveModel curve)
		{
			// Read anew from the provider on each call and boxed as an object for the table.
			return _pointValueProvider.GetChannelNormalizationFactor(curve.CurveKey);
		}
	}
}
