/*
 * Pairs an optional concentration value with a value type; the type is stored even when Value is
 * null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class ConcentrationValueEntity
    {
        public float? Value { get; set; }
        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
