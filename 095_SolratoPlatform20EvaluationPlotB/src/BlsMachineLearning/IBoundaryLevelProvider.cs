/*
 * Gives a curve's boundary level and adjusted response, either of which may be null.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IBoundaryLevelProvider
    {
        Nullable<double> BoundaryLevel(ICurveModel model);
        Nullable<double> AdjustedResponse(ICurveModel model);
    }
}
