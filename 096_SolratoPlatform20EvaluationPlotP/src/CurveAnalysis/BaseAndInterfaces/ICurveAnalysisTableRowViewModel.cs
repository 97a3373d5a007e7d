/*
 * Extends a dynamic table row with the name of its group and a hook to refresh the row after its
 * model changes.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    public interface ICurveAnalysisTableRowViewModel : IDynamicRowViewModel
    {
        string GroupName { get; }

        void ModelUpdated();
    }
}
