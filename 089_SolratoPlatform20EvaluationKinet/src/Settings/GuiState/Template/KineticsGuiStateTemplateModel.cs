/*
 * Holds kinetics GUI state as a template: three display flags plus a list of dashboard element
 * template states. Its accessors pick single elements by the identifiers defined on
 * KineticsGuiStateModel. The list starts empty and is filled after construction, for example by
 * the template mapper. Each accessor works only once the list holds exactly one entry with its
 * identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template
{
    public class KineticsGuiStateTemplateModel : IEvaluationItemGuiStateTemplate
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        /// <summary>
        /// Read-only reference set once in the constructor; callers may add to or clear the list
        /// but cannot replace it.
        /// </summary>
        public List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }

        public KineticsGuiStateTemplateModel()
        {
            DashboardElementGuiStates = new List<DashboardElementGuiStateTemplateModel>();
        }

        /// <summary>
        /// Each accessor scans the list with ordinal string equality, and Single throws
        /// InvalidOperationException on an empty list, a missing identifier or a duplicate.
        /// </summary>
        public DashboardElementGuiStateTemplateModel ThumbnailsDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.ThumbnailsDashboardElementId));
        public DashboardElementGuiStateTemplateModel ResultTableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.ResultTableDashboardElementId));
        public DashboardElementGuiStateTemplateModel OnOffRateChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.OnOffRateChartDashboardElementId));
        public DashboardElementGuiStateTemplateModel KdChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.KdChartDashboardElementId));
        public DashboardElementGuiStateTemplateModel ChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.ChartDashboardElementId));
        public DashboardElementGuiStateTemplateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.TableDashboardElementId));
        public DashboardElementGuiStateTemplateModel ClassificationGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KineticsGuiStateModel.ClassificationDashboardElementId));
    }
}
