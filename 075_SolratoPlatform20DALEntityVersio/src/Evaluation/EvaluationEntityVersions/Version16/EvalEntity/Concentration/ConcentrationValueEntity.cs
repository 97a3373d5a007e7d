/*
 * Pairs an optional concentration value, null when absent, with its value type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    public class ConcentrationValueEntity
    {
        public float? Value { get; set; }
        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
