/*
 * Extends the general curve source with a heat map metadata type, which the property ColumnType
 * holds despite its name.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
