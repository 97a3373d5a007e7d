/*
 * Treats uncertain results as uncertain, blocking or non-blocking; Uncertain is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningTreatUncertainAsOptionDal
    {
        Uncertain,
        Blocking,
        NonBlocking
    }
}
