/*
 * Holds the saved GUI state for a concentration evaluation template: three display flags and a
 * list of dashboard element states, with typed accessors that each pick one element from that list
 * by a fixed identifier. The list starts empty, and callers must fill it before any accessor is
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState.Template
{
    public class ConcentrationGuiStateTemplateModel : IEvaluationItemGuiStateTemplate
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        /// <summary>
        /// Getter-only, so the list reference can never be replaced; callers change its contents by
        /// adding or removing items.
        /// </summary>
        public List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }

        public ConcentrationGuiStateTemplateModel()
        {
            DashboardElementGuiStates = new List<DashboardElementGuiStateTemplateModel>();
        }

        /// <summary>
        /// Each accessor uses Single, so it throws InvalidOperationException when the list holds no
        /// element with that identifier or holds two or more. Before any of these is read, the list
        /// must contain exactly one entry for each identifier.
        /// </summary>
        public DashboardElementGuiStateTemplateModel ThumbnailsDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(ConcentrationGuiStateModel.ThumbnailsDashboardElementId));

        public DashboardElementGuiStateTemplateModel PlotsChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(ConcentrationGuiStateModel.PlotsDashboardElementId));

        public DashboardElementGuiStateTemplateModel SensorgramChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(ConcentrationGuiStateModel.SensorgramChartDashboardElementId));

        public DashboardElementGuiStateTemplateModel ParametersTableDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(ConcentrationGuiStateModel.ParametersTableDashboardElementId));

        public DashboardElementGuiStateTemplateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s =>
            s.Identifier.Equals(ConcentrationGuiStateModel.TableDashboardElementId));
    }
}
