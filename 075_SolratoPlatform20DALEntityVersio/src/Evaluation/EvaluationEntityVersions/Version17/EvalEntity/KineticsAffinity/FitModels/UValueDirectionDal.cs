/*
 * Six UValue directions: three single parameters (0 to 2), then three pairs (3 to 5).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public enum UValueDirectionDal
    {
        ka,
        kd,
        Rmax,
        kakd,
        kaRmax,
        kdRmax,
    }
}
