/*
 * Injection phases for a parameter: Always 0 (the default), OnlyAssociation 1, OnlyDissociation 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
    }
}
