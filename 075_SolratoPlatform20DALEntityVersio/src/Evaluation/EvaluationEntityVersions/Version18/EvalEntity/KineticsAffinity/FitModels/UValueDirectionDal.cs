/*
 * Single parameters (0 to 2), then their three pairwise combinations (3 to 5).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels
{
    public enum UValueDirectionDal
    {
        ka,
        kd,
        Rmax,
        kakd,
        kaRmax,
        kdRmax
    }
}
