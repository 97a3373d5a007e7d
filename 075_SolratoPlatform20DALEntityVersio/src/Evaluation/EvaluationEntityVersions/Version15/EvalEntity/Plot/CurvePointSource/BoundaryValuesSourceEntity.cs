/*
 * A curve source entry carrying a boundary column type enum. The plot data label contract lists it
 * as a known type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource
{   
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
