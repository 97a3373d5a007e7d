/*
 * Stores the key of the cycle selected for cycle subtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction
{
	public class CycleSubtractionEntity
	{
        public string SelectedSubtractionCycleKey { get; set; }
	}
}
