/*
 * Stores only the key string of the cycle chosen for cycle subtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
