using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="ParameterDefinitionColumnEntity"/> class.
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>The type of the column.</value>
        public FittedParameterTypeDal ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets the descriptive name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; set; }
    }
}
