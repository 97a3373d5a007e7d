/*
 * Fit purpose: none, affinity or kinetics; None is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics,
    }
}
