/*
 * Injection phase a parameter applies in: Always 0, OnlyAssociation 1, OnlyDissociation 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always = 0,
        OnlyAssociation = 1,
        OnlyDissociation = 2
    }
}
