/*
 * Table column source whose value for each curve is the average calculated concentration, looked
 * up by the curve's key in the provider given to the constructor. It is numeric and uses the
 * four-digit fixed-point-or-scientific format.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class AverageCalculatedConcentrationSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        public AverageCalculatedConcentrationSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// Asks the provider on every call and returns its result boxed as object.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetAverageCalculatedConcentration(curve.CurveKey);
        }
    }
}
