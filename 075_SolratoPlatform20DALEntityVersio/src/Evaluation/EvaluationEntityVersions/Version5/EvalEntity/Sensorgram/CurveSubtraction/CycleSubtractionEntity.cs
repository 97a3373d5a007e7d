/*
 * Holds the key of the cycle chosen for subtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurveSubtraction {
    public class CycleSubtractionEntity {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
