/*
 * Extends the general curve source with a heat map metadata type, so the metadata column chosen
 * for the epitope binning heat map can be stored as a curve source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        // SETTABLE is needed for JsonUserSettingSerializer
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
