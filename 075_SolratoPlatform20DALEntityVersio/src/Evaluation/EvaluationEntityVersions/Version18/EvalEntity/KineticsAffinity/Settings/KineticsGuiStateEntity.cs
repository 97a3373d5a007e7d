using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="KineticsGuiStateEntity"/> class.
    /// </summary>
    public class KineticsGuiStateEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether excluded data shall be shown.
        /// </summary>
        /// <value><c>true</c> if excluded data shall be shown; otherwise, <c>false</c>.</value>
        public bool IsExcludedDataShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether curve markers shall be shown inside the kinetic charts.
        /// </summary>
        /// <value><c>true</c> if curve markers shall be shown; otherwise, <c>false</c>.</value>
        public bool IsCurveMarkersShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether fit settings shall be shown.
        /// </summary>
        /// <value><c>true</c> if fit settings shall be shown; otherwise, <c>false</c>.</value>
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Gets or sets the dashboard elements.
        /// </summary>
        /// <value>The dashboard elements.</value>
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
