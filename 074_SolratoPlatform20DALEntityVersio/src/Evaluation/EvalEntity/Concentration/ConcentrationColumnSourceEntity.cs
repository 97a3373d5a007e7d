/*
 * Curve source that adds the concentration column type it supplies to CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
