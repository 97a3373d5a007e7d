/*
 * Extends the general curve source with an epitope binning column type, so binning tables name
 * their columns through the shared base.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
