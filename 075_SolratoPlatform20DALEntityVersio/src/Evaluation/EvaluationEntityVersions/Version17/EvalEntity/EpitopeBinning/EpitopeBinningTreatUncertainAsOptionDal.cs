/*
 * Options for treating uncertain cases: Uncertain 0 (the default), Blocking 1, NonBlocking 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningTreatUncertainAsOptionDal
    {
        Uncertain,
        Blocking,
        NonBlocking
    }
}
