/*
 * Records view toggles for the concentration screen, all false by default, plus the GUI state of
 * the dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard;

    public class ConcentrationGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        /// <summary>
        /// Null until assigned, which code must treat differently from an empty list.
        /// </summary>
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
