/*
 * Its single member None has value 0; the trailing comma adds nothing.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapMetadataTypeDal
    {
        None,
    }
}
