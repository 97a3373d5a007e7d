using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{    
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;

    /// <summary>
    /// Model for holding assignable injection infos for epitope binning.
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
