/*
 * Saves a sensorgram's GUI state: flags for excluded data, curve markers and settings visibility,
 * plus dashboard element states, matching PlotGuiStateEntity member for member.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram
{
    public class SensorgramGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        public bool IsSettingsVisible { get; set; }

        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
