/*
 * Table column source whose value for each curve is the calculated concentration, fetched from the
 * point value provider by the curve's key. It is numeric but uses the three-digit format, not the
 * four-digit one used by the average sources.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class CalculatedConcentrationSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.ThreeDigitsFixedPointOrScientific;

        public CalculatedConcentrationSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// The provider's result is returned boxed as object.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetCalculatedConcentration(curve.CurveKey);
        }
    }
}
