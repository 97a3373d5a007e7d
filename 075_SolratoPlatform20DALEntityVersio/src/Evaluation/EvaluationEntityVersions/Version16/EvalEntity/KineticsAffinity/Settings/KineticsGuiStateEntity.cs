/*
 * Stores view state for the kinetics evaluation screen: whether excluded data, curve markers and
 * the settings panel are shown, plus the state of each dashboard element.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
