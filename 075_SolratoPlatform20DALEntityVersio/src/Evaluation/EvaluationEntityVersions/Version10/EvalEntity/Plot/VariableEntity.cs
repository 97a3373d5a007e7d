/*
 * Describes one plot variable by its string id, its variable type and whether it is numeric.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
