/*
 * Identifies the cycle chosen for cycle subtraction by its string key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
