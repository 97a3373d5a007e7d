/*
 * Plot variable identified by a string id, with a variable type and a numeric flag. Subclasses
 * such as InjectMetadataVariableEntity extend it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
