/*
 * Three fit purposes; None is 0 and Kinetics is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }
}
