/*
 * Adds an epitope-binning column type to the base curve source; it is one of the source kinds that
 * the bin chart and heat map can store as their metadata source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
