/*
 * Pairs a nullable concentration with its value type; a null Value means no number was stored.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    public class ConcentrationValueEntity
    {
        public float? Value { get; set; }

        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
