/*
 * Strategy for PLA normalization, min/max calculation and default limits, both absolute and in
 * percent.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    public interface IPlaCurveModel
    {
        void DoNormalize(double[] y);
        void UpdateAfterNormalization();

        bool CalculateMinMax(out LimitRange minMax);
        LimitRange DefaultLimits();
        LimitRange DefaultPercentLimits();
    }
}
