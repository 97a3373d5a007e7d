/*
 * Mutable pair of lower and upper bounds; the curve analysis code uses NaN for a bound that is
 * unknown.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class LimitRange
    {
        public double Lower { get; set; }
        public double Upper { get; set; }

        public LimitRange(double lower, double upper)
        {
            Lower = lower;
            Upper = upper;
        }
    }
}
