/*
 * Describes one chart axis: a nullable value for each curve, plus the axis label, the unit and the
 * provider of major tick labels.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IChartAxisData
    {
        double? ValueFor(ICurveModel curve);

        string AxisLabel { get; }

        string Unit { get; }

        IMajorTickLabelProvider LabelProvider { get; }
    }
}
