/*
 * Stores which cycle, by its string key, is selected for cycle subtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
