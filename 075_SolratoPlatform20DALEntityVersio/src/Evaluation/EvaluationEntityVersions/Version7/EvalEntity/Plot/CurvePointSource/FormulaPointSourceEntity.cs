/*
 * Describes a curve source defined by a named formula with a unit. It also holds the curve sources
 * bound to the formula's variables, a sort order, the variable names and a flag for using all
 * curves.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public bool UseAllCurves { get; set; }


        /// <summary>
        /// Maps each formula variable name to its curve source; a Dictionary needs unique, non-null
        /// keys.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

        public List<SortOrderEntity> SortOrder { get; set; }

        public List<string> FormulaVariableNames { get; set; }
    }
}
