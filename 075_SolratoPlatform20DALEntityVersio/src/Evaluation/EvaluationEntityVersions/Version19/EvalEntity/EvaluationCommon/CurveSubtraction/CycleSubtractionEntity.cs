/*
 * Stores the key of the cycle chosen for cycle subtraction, or null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction
{
	public class CycleSubtractionEntity
	{
		public string SelectedSubtractionCycleKey { get; set; }
	}
}
