/*
 * Table column source whose value for each curve is the compared-to-expected percentage, fetched
 * from the point value provider by the curve's key. It is numeric and uses the four-digit
 * fixed-point-or-scientific format.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class ComparedToExpectedSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        public ComparedToExpectedSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// The provider's result is returned boxed as object.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetComparedToExpectedPercent(curve.CurveKey);
        }
    }
}
