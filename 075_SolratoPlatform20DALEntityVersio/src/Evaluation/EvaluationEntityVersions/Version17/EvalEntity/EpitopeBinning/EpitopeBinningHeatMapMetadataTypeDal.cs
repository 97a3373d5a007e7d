/*
 * Heat map metadata type with a single member, None, whose value is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapMetadataTypeDal
    {
        None
    }
}
