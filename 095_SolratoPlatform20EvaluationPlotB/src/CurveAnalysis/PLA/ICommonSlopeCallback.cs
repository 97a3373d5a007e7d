/*
 * Gives read access to a common slope as a double.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    public interface ICommonSlopeCallback
    {
        double CommonSlope { get; }
    }
}
