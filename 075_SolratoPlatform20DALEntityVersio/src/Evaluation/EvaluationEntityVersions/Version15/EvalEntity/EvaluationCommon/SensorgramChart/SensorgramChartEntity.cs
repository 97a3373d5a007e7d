/*
 * Plain holder pairing sensorgram chart settings with alignments; it has no data contract
 * attributes, and both references stay null until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart
{
	public class SensorgramChartEntity
	{
		public SensorgramChartSettingsEntity SensorgramChartSettingsEntity {  get; set; }
		
		public AlignmentsEntity AlignmentsEntity {  get; set; }
	}
}
