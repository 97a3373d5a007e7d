/*
 * Names the cycle used for cycle subtraction by its key string.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
