using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="ConstantRmaxEntity"/> class.
    /// </summary>
    public class ConstantRmaxEntity
    {
        /// <summary>
        /// Gets or sets the fitting model identifier.
        /// </summary>
        /// <value>The fitting model identifier.</value>
        public string FittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the constant Rmax (applied to the kinetics fit and propagated to the affinity fit) in Response Units (RU).
        /// </summary>
        /// <value>The constant Rmax in RU.</value>
        public double ConstantRmaxResponseUnit { get; set; }

        /// <summary>
        /// Gets or sets the constant Rmax (applied to the kinetics fit and propagated to the affinity fit) in Dalton.
        /// </summary>
        /// <value>The constant Rmax in Dalton.</value>
        public double ConstantRmaxDalton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this constant Rmax is applied to the kinetics fit and propagated to the affinity fit.
        /// </summary>
        /// <value><c>true</c> if the constant Rmax is applied to the kinetics fit and propagated to the affinity fit; otherwise, <c>false</c>.</value>
        public bool IsApplied { get; set; }
    }
}
