/*
 * Bin acceptance criterion: Unidirectional at 0, Bidirectional at 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningBinAcceptanceCriteria
    {
        Unidirectional,
        Bidirectional
    }
}
