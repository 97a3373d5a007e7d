/*
 * Holds a plot GUI state as a template: three flags plus dashboard element states. Its accessors
 * find each element by the identifiers defined on PlotGuiStateModel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template
{
    public class PlotGuiStateTemplateModel : IEvaluationItemGuiStateTemplate
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Has no setter and is created empty in the constructor, so callers fill it with AddRange
        /// or Add and never replace it.
        /// </summary>
        public List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }

        public PlotGuiStateTemplateModel()
        {
            DashboardElementGuiStates = new List<DashboardElementGuiStateTemplateModel>();
        }

        /// <summary>
        /// Single throws unless exactly one element has the thumbnails identifier, so these
        /// accessors fail on a freshly constructed, still empty template until elements are added.
        /// </summary>
        public DashboardElementGuiStateTemplateModel ThumbnailsDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotGuiStateModel.ThumbnailsDashboardElementId));
        public DashboardElementGuiStateTemplateModel PlotChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotGuiStateModel.PlotChartDashboardElementId));
        public DashboardElementGuiStateTemplateModel SensorgramChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotGuiStateModel.SensorgramChartDashboardElementId));
        public DashboardElementGuiStateTemplateModel TableDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotGuiStateModel.TableDashboardElementId));
        public DashboardElementGuiStateTemplateModel ClassificationGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotGuiStateModel.ClassificationDashboardElementId));
    }
}
