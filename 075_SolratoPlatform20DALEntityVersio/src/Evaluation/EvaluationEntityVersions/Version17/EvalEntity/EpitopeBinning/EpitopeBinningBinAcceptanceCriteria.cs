/*
 * Bin acceptance criteria; Unidirectional is 0 and so the default, Bidirectional is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningBinAcceptanceCriteria
    {
        Unidirectional,
        Bidirectional
    }
}
