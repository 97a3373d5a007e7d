using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        #region Attributes

        /// <summary>
        /// The name of the formula.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The formula.
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Gets or sets the unit of the formula.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Map of all variles including its corresponding custom EDT table. The variables can be used in any formula.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

        /// <summary>
        /// Describes the sort order columns within Formula settings dialog and the result list.
        /// </summary>
        public List<SortOrderEntity> SortOrder { get; set; }

        /// <summary>
        /// Variables of the formula.
        /// </summary>
        public List<string> FormulaVariableNames { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all curves are used.
        /// </summary>
        public bool UseAllCurves { get; set; }

        #endregion
    }
}
