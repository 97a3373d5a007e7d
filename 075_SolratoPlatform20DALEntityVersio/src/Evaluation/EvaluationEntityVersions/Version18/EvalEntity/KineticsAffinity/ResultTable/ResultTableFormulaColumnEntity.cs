using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the formula column entity.
    /// </summary>
    public class ResultTableFormulaColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the formula of the column.
        /// </summary>
        /// <value>The formula of the column.</value>
        public string Formula { get; set; }

        /// <summary>
        /// Gets or sets the unit of the column.
        /// </summary>
        /// <value>The unit of the column.</value>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the variable table.
        /// </summary>
        /// <value>The variable table.</value>
        public Dictionary<string, ResultColumnEntity> VariableTable { get; set; }

        /// <summary>
        /// Gets or sets the formula variable names.
        /// </summary>
        /// <value>The formula variable names.</value>
        public List<string> FormulaVariableNames { get; set; }
    }
}
