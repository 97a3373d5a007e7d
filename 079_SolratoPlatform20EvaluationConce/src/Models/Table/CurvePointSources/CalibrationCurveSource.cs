/*
 * Table column source whose value for each curve is its calibration curve number, fetched from the
 * point value provider by the curve's key.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources
{
    public class CalibrationCurveSource : ICurvePointSource
    {
        private readonly IPointValueProvider _pointValueProvider;

        /// <summary>
        /// Flagged as non-numeric even though the value is a number, and shown with the no-decimals
        /// format.
        /// </summary>
        public bool IsNumeric => false;

        public ValueFormatType ValueFormatType => ValueFormatType.NoDecimals;

        public CalibrationCurveSource(IPointValueProvider pointValueProvider)
        {
            _pointValueProvider = pointValueProvider;
        }

        /// <summary>
        /// Each call goes to the provider, and the result is returned boxed as object.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            return _pointValueProvider.GetCalibrationCurveNumber(curve.CurveKey);
        }
    }
}
