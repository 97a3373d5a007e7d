/*
 * Fit purposes: None 0, the default, then Affinity 1 and Kinetics 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None =0,
        Affinity =1,
        Kinetics =2
    }
}
