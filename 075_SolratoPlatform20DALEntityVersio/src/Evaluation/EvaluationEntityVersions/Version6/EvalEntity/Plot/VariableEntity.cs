/*
 * Identifies one plot variable by id and type and flags numeric values; PlotEntity.Variables holds
 * these and starts as an empty list.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
