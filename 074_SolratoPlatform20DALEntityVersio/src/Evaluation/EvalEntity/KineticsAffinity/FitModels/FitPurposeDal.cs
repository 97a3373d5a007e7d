/*
 * Fit purpose: None 0, Affinity 1, Kinetics 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }
}
