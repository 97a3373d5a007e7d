/*
 * Adds an epitope-binning heat-map metadata type to the base curve source, so that a heat-map
 * metadata column can be stored wherever a CurveSourceEntity is expected.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
