/*
 * Records which injection fills each of three assay roles: primary antibody, secondary antibody
 * and antigen. Each role is kept as an injection type, index and sub-injection reference, and any
 * role left unassigned stays null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningAssignableInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity PrimaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity SecondaryAntibodyInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity AntigenInjection { get; set; }
    }
}
