using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Curve point source location is on border 
    /// between two curves
    /// </summary>
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Tells which side or value of the boundary supplies the point.
        /// </summary>
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
