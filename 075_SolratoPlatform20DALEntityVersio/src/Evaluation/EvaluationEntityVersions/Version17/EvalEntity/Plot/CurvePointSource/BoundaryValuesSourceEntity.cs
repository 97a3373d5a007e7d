/*
 * Curve source that reads boundary values; it adds only the boundary column type to the
 * CurveSourceEntity base.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource
{
	public class BoundaryValuesSourceEntity : CurveSourceEntity
	{
		public BoundaryColumnTypeDal BoundaryColumnType { get; set; } 
	}
}
