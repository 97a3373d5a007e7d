/*
 * Saves view options of an epitope binning evaluation: whether excluded data, curve markers and
 * settings are shown, plus the GUI state of each dashboard element, kept as an ordered list.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        public bool IsSettingsVisible { get; set; }

        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
