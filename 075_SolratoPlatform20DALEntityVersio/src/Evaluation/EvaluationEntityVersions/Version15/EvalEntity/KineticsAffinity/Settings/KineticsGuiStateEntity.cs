using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="KineticsGuiState"/> class.
    /// Needs to be manually maintained when the <see cref="KineticsGuiState"/> class changes.
    /// The GUI state holds information about the current state of the user interface, like for example visibility status of dialog boxes.
    /// </summary>	
    public class KineticsGuiStateEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether Excluded data is shown.
        /// </summary>
        public bool IsExcludedDataShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the isCurveMarkersShown flag is set.
        /// </summary>
        public bool IsCurveMarkersShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether settings are visible.
        /// </summary>
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Gets or sets the dashboard elements list, see <see cref="DashboardElementGuiStateEntity"/> for details.
        /// </summary>
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
