/*
 * Fit purpose: None (0, the default), Affinity or Kinetics.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }
}
