using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents the entity for epitope binning assignable injections.
    /// </summary>
    public class EpitopeBinningAssignableInjectionsEntity
    {
        /// <summary>
        /// Gets or sets the primary antibody injection.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionEntity PrimaryAntibodyInjection { get; set; }

        /// <summary>
        /// Gets or sets the secondary antibody injection.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionEntity SecondaryAntibodyInjection { get; set; }

        /// <summary>
        /// Gets or sets the antigen injection.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionEntity AntigenInjection { get; set; }
    }
}
