/*
 * Holds the injections assigned to the primary antibody, secondary antibody and antigen roles,
 * each given by type, index and named sub-injection, and each null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningAssignableInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity PrimaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity SecondaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity AntigenInjection { get; set; }
    }
}
