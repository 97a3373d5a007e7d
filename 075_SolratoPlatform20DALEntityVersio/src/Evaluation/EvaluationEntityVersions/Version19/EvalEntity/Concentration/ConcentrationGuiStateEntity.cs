/*
 * Keeps the display toggles of a concentration evaluation and the GUI state of its dashboard
 * elements; it has the same shape as EpitopeBinningGuiStateEntity but is a separate type.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class ConcentrationGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        public bool IsSettingsVisible { get; set; }

        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
