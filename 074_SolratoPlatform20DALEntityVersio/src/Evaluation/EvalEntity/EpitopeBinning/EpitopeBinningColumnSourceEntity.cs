/*
 * Curve source that adds an epitope binning column type, the binning counterpart of
 * ConcentrationColumnSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
