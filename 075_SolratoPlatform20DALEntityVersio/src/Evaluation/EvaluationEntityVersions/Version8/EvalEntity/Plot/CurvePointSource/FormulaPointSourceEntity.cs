using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// A point computed from Formula, whose variables are resolved through VariableTable.
    /// </summary>
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Name and Unit label the computed value in the plot and table.
        /// </summary>
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// When set, the formula is evaluated over all curves rather than a selection.
        /// </summary>
        public bool UseAllCurves { get; set; }
        /// <summary>
        /// Keys are expected to be the names listed in FormulaVariableNames; nothing here keeps the
        /// two in step.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }
        // All selected columns in the table control that can be used as source for
        // sort order. This enables users to specify the sort order for the
        // data in the table..
        public List<SortOrderEntity> SortOrder { get; set; }
        /// <summary>
        /// Order of variable names as they appear in the formula.
        /// </summary>
        public List<string> FormulaVariableNames { get; set; }
    }
}
