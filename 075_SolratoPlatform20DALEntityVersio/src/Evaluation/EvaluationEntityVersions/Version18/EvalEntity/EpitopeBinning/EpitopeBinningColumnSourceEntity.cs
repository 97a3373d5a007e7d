/*
 * Extends the general curve source with an epitope binning column type, so a chosen table column
 * can be stored as a curve source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        // SETTABLE is needed for serializing
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
