/*
 * Curve source kind tied to boundary values. BoundaryColumnType selects which boundary column it
 * uses.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource
{
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
