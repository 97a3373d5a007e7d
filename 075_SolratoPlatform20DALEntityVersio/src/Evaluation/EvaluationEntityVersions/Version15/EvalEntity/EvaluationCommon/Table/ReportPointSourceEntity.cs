/*
 * Column source for a report point, matched in SameSource by response type, the key's report point
 * type and its optional injection position.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	public class ReportPointSourceEntity : CurveSourceEntity
	{
		public ReportPointKeyEntity ReportPointKey {  get; set; }
		
		public ResponseTypeDal ResponseType {  get; set; }
	}
}
