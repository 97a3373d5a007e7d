/*
 * Table column source whose value for each curve is the measured concentration, fetched from the
 * point value provider by the curve's key. It is numeric and uses the three-digit
 * fixed-point-or-scientific format.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class MeasuredConcentrationSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.ThreeDigitsFixedPointOrScientific;

        public MeasuredConcentrationSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// No caching: each call queries the provider again.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetMeasuredConcentration(curve.CurveKey);
        }
    }
}
