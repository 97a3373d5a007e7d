/*
 * Holds the state of one chart tab: its selection flag, its sensorgram chart settings and its
 * curve subtraction settings, both of which start null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram
{
	public class ChartTabEntity
	{
		public bool IsSelected { get; set; }

		public SensorgramChartEntity SensorgramChartEntity { get; set; }

		/// <summary>
		/// Any CurveSubtractionEntity assigned here starts in NoSubtraction mode, set by its
		/// constructor.
		/// </summary>
		public CurveSubtraction.CurveSubtractionEntity CurveSubtractionEntity { get; set; }
	}
}
