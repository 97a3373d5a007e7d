/*
 * Says when a parameter applies: always, only in association, or only in dissociation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always = 0,
        OnlyAssociation = 1,
        OnlyDissociation = 2
    }
}
