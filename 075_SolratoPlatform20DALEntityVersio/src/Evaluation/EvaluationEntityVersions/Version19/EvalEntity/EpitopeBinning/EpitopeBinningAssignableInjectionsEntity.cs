/*
 * Holds the three injection references that can be given roles in epitope binning, primary
 * antibody, secondary antibody and antigen, each using the same injection key type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningAssignableInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity PrimaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity SecondaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity AntigenInjection { get; set; }
    }
}
