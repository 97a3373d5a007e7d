/*
 * Extends CurveSourceEntity with a column type, so a chart's data-label source can refer to a
 * concentration column. ConcentrationChartEntity lists this type as known for serialization.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	public class ConcentrationColumnSourceEntity : CurveSourceEntity
	{
		public ConcentrationColumnTypeDal ColumnType { get; set; }
	}
}
