using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Entity version changed.
    /// </summary>
    public class PlotGuiStateEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether excluded data shown.
        /// </summary>
        public bool IsExcludedDataShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is curve markers shown.
        /// </summary>
        public bool IsCurveMarkersShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether settings visible.
        /// </summary>
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Describes the appearance of the elements in the panel (used in AnalyzeHandler Application).
        /// </summary>
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
