/*
 * Adds excluded-data and curve-marker visibility flags and a list of dashboard element states to
 * the inherited settings-panel flag.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GuiState
{
    // May need to stay interface because of multiple inheritance.
    public interface IEvaluationItemGuiState : IEvalItemSettingsPanelGuiState
    {
        bool IsExcludedDataShown { get; set; }
        bool IsCurveMarkersShown { get; set; }
        /// <summary>
        /// Getter only, so the list cannot be reassigned through this interface; callers edit its
        /// contents.
        /// </summary>
        List<DashboardElementGuiStateModel> DashboardElementGuiStates { get; }
    }
}
