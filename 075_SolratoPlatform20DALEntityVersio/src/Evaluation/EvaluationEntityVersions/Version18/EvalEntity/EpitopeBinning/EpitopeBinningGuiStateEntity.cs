using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Per-evaluation GUI flags plus dashboard element states. The list may be null when nothing
    /// was saved.
    /// </summary>
    public class EpitopeBinningGuiStateEntity
    {
        // SETTABLE is required for JsonUserSettingSerializer
        public bool IsExcludedDataShown { get; set; }

        // SETTABLE is required for JsonUserSettingSerializer
        public bool IsCurveMarkersShown { get; set; }

        // SETTABLE is required for JsonUserSettingSerializer
        public bool IsSettingsVisible { get; set; }

        // SETTABLE is needed for deserializing
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
