/*
 * Curve source that records which heat map metadata type it supplies, using its own type rather
 * than the binning column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
