/*
 * A plot variable given by a string id, a type enum and a flag saying whether its values are
 * numeric.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }

        public VariableTypeDal VariableType { get; set; }

        public bool IsNumeric { get; set; }
    }
}
