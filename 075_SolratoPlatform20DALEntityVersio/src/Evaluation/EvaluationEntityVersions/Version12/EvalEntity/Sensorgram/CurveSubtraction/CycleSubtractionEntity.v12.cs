/*
 * Stores the key of the cycle chosen for cycle subtraction as a string, which is null until set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;

	public class CycleSubtractionEntity
	{
		public string SelectedSubtractionCycleKey { get; set; }
	}
}
