/*
 * Values of the axis in use: a numeric value per curve plus its point source and axis source;
 * CurrentAxisValues returns NaN when no number is available.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

    public interface ICurrentAxisValues
    {
        double ValueFor(ICurveModel curve);

        ICurvePointSource CurvePointSource { get; }
        AxisSource AxisSource { get; }

    }
}
