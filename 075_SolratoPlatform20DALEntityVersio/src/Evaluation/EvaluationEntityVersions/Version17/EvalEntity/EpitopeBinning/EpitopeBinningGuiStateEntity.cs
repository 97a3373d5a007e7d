using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents the entity of the page gui state.
    /// </summary>
    public class EpitopeBinningGuiStateEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the excluded data should be visible, or not.
        /// </summary>
        public bool IsExcludedDataShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the curve markers should be visible, or not.
        /// </summary>
        public bool IsCurveMarkersShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the settings panel should be visible, or not.
        /// </summary>
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Gets or sets the dashboard (matrix) elements.
        /// </summary>
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
