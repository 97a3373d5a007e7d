/*
 * Plot view state: whether excluded data, curve markers and settings are visible, plus
 * per-dashboard-element states. SensorgramGuiStateEntity has identical fields.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class PlotGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
