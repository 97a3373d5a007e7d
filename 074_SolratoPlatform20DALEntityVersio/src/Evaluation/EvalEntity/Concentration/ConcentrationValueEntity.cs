/*
 * A nullable float concentration paired with a value-type tag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ConcentrationValueEntity
    {
        public float? Value { get; set; }

        public ConcentrationValueTypeDal ValueType { get; set; }
    }
}
