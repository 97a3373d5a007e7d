/*
 * Contract that maps a curve model to its current left-axis value as a non-nullable double.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
  public interface ICurrentLeftAxisValues
  {
    double ValueFor(ICurveModel curve);
  }
}
