/*
 * Supplies a table column of each curve's measured value, read from the point value provider by
 * curve key, marked numeric and formatted with three digits, fixed point or scientific.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
	/// <inheritdoc />
	public class MeasuredResponseSource : ICurvePointSource
	{
		/// <summary>
		/// Nothing is cached: each ValueFor call asks the provider again, so the column reflects
		/// the provider's current values.
		/// </summary>
		private readonly IPointValueProvider _pointValueProvider;

		/// <summary>
		/// </summary>
		/// <param name="pointValueProvider"></param>
		public MeasuredResponseSource(IPointValueProvider pointValueProvider)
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
			return _pointValueProvider.GetMeasuredValue(curve.CurveKey);
		}
	}
}
