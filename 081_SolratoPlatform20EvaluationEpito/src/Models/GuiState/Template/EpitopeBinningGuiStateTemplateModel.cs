/*
 * Holds the template form of the epitope binning GUI state: three settable flags and a list of
 * dashboard element templates. Each element template is found by the identifiers defined on
 * EpitopeBinningGuiStateModel. Each lookup uses Single, so it needs exactly one element with that
 * identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template
{
    public class EpitopeBinningGuiStateTemplateModel : IEvaluationItemGuiStateTemplate
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Get-only and created empty by the constructor, so it is never null. It is filled by
        /// adding to it, as the mapper does with AddRange.
        /// </summary>
        public List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }

        public EpitopeBinningGuiStateTemplateModel()
        {
            DashboardElementGuiStates = new List<DashboardElementGuiStateTemplateModel>();
        }

        /// <summary>
        /// Throws InvalidOperationException on a new template before any elements are added, and
        /// when two elements share the identifier.
        /// </summary>
        public DashboardElementGuiStateTemplateModel ThumbnailsDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(EpitopeBinningGuiStateModel.ThumbnailsDashboardElementId));

        public DashboardElementGuiStateTemplateModel SensorgramChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(EpitopeBinningGuiStateModel.SensorgramChartDashboardElementId));

        public DashboardElementGuiStateTemplateModel HeatMapDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(EpitopeBinningGuiStateModel.HeatMapDashboardElementId));

        public DashboardElementGuiStateTemplateModel BinChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s =>
                s.Identifier.Equals(EpitopeBinningGuiStateModel.BinChartDashboardElementId));

        public DashboardElementGuiStateTemplateModel TableDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(EpitopeBinningGuiStateModel.TableDashboardElementId));
    }
}
