/*
 * Marks a fit as being for affinity or kinetics, or for neither with None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public enum FitPurposeDal
    {
        None = 0,
        Affinity = 1,
        Kinetics = 2
    }
}
