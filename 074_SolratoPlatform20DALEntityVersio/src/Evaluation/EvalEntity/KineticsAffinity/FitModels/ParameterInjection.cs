/*
 * Injection phase options: Always 0, OnlyAssociation 1, OnlyDissociation 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
    }
}
