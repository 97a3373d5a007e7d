/*
 * Holds one sensorgram chart tab: whether it is selected, its chart settings and its curve
 * subtraction settings. This IsSelected is separate from the IsSelected flag on
 * CurveSubtractionEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction;

	public class ChartTabEntity
	{
		public bool IsSelected { get; set; }

		public SensorgramChartEntity SensorgramChartEntity { get; set; }

		public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
	}
}
