/*
 * Saves a plot's GUI state: three show/hide flags and the dashboard element states. It has the
 * same members as SensorgramGuiStateEntity but is a separate type.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class PlotGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        public bool IsSettingsVisible { get; set; }

        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
