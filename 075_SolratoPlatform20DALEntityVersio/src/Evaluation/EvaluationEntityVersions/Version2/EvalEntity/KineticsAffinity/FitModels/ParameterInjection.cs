/*
 * Three injection phases for a parameter; Always is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
    }
}
