/*
 * Table column source whose value for each curve is the coefficient of variation as a percentage,
 * fetched from the point value provider by the curve's key. It is numeric and uses the four-digit
 * fixed-point-or-scientific format.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class CoefficientOfVariationSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        public CoefficientOfVariationSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// No caching: each call queries the provider again.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetCoefficientOfVariationPercent(curve.CurveKey);
        }
    }
}
