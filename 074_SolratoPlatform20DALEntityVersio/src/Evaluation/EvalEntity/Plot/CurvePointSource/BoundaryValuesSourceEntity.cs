/*
 * A curve source that takes its points from one boundary column, chosen by BoundaryColumnType.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource
{
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
