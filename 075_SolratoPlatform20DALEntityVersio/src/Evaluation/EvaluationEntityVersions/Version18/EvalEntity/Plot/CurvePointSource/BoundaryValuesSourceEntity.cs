using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Which type of boundary value is set: H/L/13Cut-off.
        /// </summary>
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
