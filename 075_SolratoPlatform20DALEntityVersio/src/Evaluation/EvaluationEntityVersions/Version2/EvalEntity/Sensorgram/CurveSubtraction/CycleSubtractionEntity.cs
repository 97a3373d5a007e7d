/*
 * Stores the key string of the cycle chosen for cycle subtraction, which is null until set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction
{
	public class CycleSubtractionEntity
	{
		public string SelectedSubtractionCycleKey { get; set; }
	}
}
