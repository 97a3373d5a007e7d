/*
 * Min/max-based IPlaCurveModel: normalization uses the lowest and highest raw Y, the min/max range
 * comes from the valid Y values, and default limits are fixed at -3 to 103 percent; nothing
 * happens after normalization.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    using System.Linq;

    internal class MinMaxPlaCurveModel : IPlaCurveModel
    {
        private readonly PlaCurveModel _curveModel;

        internal MinMaxPlaCurveModel(PlaCurveModel curveModel)
        {
            _curveModel = curveModel;
        }

        public void DoNormalize(double[] y)
        {
            // Empty input is left alone, since Min and Max would throw on an empty sequence.
            if(!y.Any())
            {
                return;
            }

            // For example y = {2, 5, 8} calls Normalize(2, 8).
            _curveModel.Normalize(y.Min(), y.Max());
        }

        public void UpdateAfterNormalization()
        {
        }

        public bool CalculateMinMax(out LimitRange minMax)
        {
            var validY = _curveModel.ValidY();

            if(!validY.Any())
            {
                // With no valid Y the range is NaN to NaN, and false tells the caller there is no
                // range.
                minMax = new LimitRange(double.NaN, double.NaN);
                return false;
            }

            var minY = validY.Min();
            var maxY = validY.Max();

            minMax = new LimitRange(minY - double.Epsilon, maxY + double.Epsilon);
            return true;
        }

        public LimitRange DefaultLimits()
        {
            var percentLimits = DefaultPercentLimits();
            return _curveModel.CalculateLimitsFromPercent(percentLimits.Lower, percentLimits.Upper);
        }

        public LimitRange DefaultPercentLimits()
        {
            // Three percent beyond 0 and beyond 100 percent, converted by DefaultLimits.
            return new LimitRange(-3, 103);
        }
    }
}
