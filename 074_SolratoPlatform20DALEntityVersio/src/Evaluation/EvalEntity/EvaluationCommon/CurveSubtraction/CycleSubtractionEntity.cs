/*
 * Records the key of the cycle chosen for subtraction.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
