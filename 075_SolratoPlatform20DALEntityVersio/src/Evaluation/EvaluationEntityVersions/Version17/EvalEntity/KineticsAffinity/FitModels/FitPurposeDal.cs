/*
 * Fit purpose: None 0 (the default), Affinity 1, Kinetics 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }
}
