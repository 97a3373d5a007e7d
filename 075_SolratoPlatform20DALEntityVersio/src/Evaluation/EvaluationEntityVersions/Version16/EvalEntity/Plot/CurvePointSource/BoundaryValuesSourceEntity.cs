/*
 * Curve source that reads boundary values. BoundaryColumnType picks the boundary column, on top of
 * the common curve source data.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource
{
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
