using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Filter settings used to decide whether a series is visible, based on acceptance state and
    /// classification.
    /// </summary>
    public interface ISeriesModelVisibilityProvider
    {
        /// <summary>
        /// Gets a flag if the series that are Rejected should be displayed or not.
        /// </summary>
        bool ShowRejected { get; }

        /// <summary>
        /// Gets a enum flag which could be show All or only Accepted or only Rejected.
        /// </summary>
        VisibleAcceptanceState VisibleAcceptanceState { get; }

        /// <summary>
        /// Gets the classifications of the series that should be visible.
        /// </summary>
        IReadOnlyList<ClassificationType> VisibleClassifications { get; }

        /// <summary>
        /// Gets a boolean flag if the Kinetic and Affinity model should be determined automatically
        /// or if all series should be visible.
        /// </summary>
        bool IsEmptyClassificationsVisible { get; }
    }
}
