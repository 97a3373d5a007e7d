/*
 * A plot variable: its id, its type, and whether its values are numeric.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }

        public VariableTypeDal VariableType { get; set; }

        public bool IsNumeric { get; set; }
    }
}
