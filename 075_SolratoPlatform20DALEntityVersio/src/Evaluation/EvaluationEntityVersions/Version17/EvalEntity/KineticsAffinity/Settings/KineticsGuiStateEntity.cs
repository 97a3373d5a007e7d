/*
 * Saves view state of the kinetics screen: three visibility flags and the state of each dashboard
 * element. The dashboard list starts null because no constructor creates it.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
