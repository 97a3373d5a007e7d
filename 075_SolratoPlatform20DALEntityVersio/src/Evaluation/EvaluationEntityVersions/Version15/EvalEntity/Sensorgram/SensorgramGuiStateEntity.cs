/*
 * Records view toggles for the sensorgram screen and the GUI state of its dashboard elements; the
 * three flags default to false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard;

    public class SensorgramGuiStateEntity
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
