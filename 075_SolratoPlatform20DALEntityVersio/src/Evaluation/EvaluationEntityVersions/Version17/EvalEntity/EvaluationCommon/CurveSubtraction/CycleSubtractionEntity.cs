/*
 * Stores the key of the cycle selected for subtraction as a string.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction {
    public class CycleSubtractionEntity {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
