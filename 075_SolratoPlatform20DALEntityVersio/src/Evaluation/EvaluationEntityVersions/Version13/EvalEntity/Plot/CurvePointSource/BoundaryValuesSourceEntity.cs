/*
 * A CurveSourceEntity that names a boundary column through a BoundaryColumnTypeDal value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource
{
	public class BoundaryValuesSourceEntity : CurveSourceEntity
	{
		public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
	}
}
