/*
 * Remembers GUI state for the kinetics view: three visibility flags and a list holding the state
 * of each dashboard element.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
