/*
 * Pairs a nullable concentration value with its value type; null means no value is stored.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class ConcentrationValueEntity
    {
        public float? Value { get; set; }
        
        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
