using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Column definition for a result table column that shows a evaluation parameters (parameters from a fitting
    /// model).
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Identifies a fitted value by its model, its parameter name and its column type.
        /// </summary>
        public FittedParameterTypeDal ColumnType { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
        public string Unit { get; set; }
    }
}
