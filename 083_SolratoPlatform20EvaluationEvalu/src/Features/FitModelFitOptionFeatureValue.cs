/*
 * Each of the ten members names a model, a parameter and an option joined by underscores, which is
 * why every member carries the CA1707 suppression.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.FitModelFitOption"/>.
    /// </summary>
    public enum FitModelFitOptionFeatureValue
    {
        /// <summary>
        /// Example of the pattern: model OneToOne, parameter ka, option FitLocal; ka and kd each
        /// have a FitLocal and a Fixed variant.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_ka_FitLocal,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_ka_Fixed,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_kd_FitLocal,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_kd_Fixed,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_tc_FitLocal,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_RI_FitGlobal,

        /// <summary>
        /// SteadyState_KD_Fixed is the single member whose model part is not OneToOne.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        SteadyState_KD_Fixed,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_Drift_FitLocal,

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_Drift_FitGlobal,

        /// <summary>
        /// Drift is the only parameter with three options, and this is the only name with four
        /// parts.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        OneToOne_Drift_Fixed_NonZero,
    }
}
