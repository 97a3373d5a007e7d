/*
 * Records which injection, given by type, index and sub-injection, fills each of three roles in an
 * epitope binning evaluation: primary antibody, secondary antibody and antigen. Each role is a
 * separate settable property.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningAssignableInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity PrimaryAntibodyInjection { get; set; }
        public InjectionTypeAndIndexAndSubInjectionEntity SecondaryAntibodyInjection { get; set; }
        public InjectionTypeAndIndexAndSubInjectionEntity AntigenInjection { get; set; }
    }
}
