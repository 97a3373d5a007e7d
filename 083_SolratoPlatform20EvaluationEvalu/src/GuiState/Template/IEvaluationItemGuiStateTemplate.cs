/*
 * Mirrors the item GUI state's flags but declares IsSettingsVisible itself instead of inheriting
 * it, and holds dashboard template states.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template
{
    // May need to stay interface because of multiple inheritance.
    public interface IEvaluationItemGuiStateTemplate
    {
        bool IsExcludedDataShown { get; set; }
        bool IsCurveMarkersShown { get; set; }
        bool IsSettingsVisible { get; set; }

        List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }
    }
}
