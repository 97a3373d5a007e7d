/*
 * Has a single member, None at 0, which is also the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapMetadataTypeDal
    {
        None,
    }
}
