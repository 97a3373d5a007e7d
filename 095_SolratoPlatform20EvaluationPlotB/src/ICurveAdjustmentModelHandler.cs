/*
 * Blank adjustment of curves: a possibly null blank-adjusted report point value for a curve and
 * report point type, and blank-adjusted curves built from a list.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    using System.Collections.Generic;

    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

    public interface ICurveAdjustmentModelHandler
    {
        double? GetBlankAdjustedReportPointValue(ICurveModel curve, string type);

        IEnumerable<ICurveModel> CreateBlankAdjustedCurves(List<ICurveModel> curves);
    }
}
