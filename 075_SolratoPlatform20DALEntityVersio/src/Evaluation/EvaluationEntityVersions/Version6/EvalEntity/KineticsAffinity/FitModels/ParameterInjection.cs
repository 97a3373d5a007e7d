/*
 * When a parameter applies: always, or only in association or only in dissociation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation,
    }
}
