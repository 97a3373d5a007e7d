/*
 * A plot variable with a string id, a type and a numeric flag. InjectMetadataVariableEntity
 * extends it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }

        public VariableTypeDal VariableType { get; set; }

        public bool IsNumeric { get; set; }
    }
}
