/*
 * A curve source computed from a formula string, with a name, a unit, an all-curves switch,
 * variables mapped to other curve sources, a sort order and the variable names.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public bool UseAllCurves { get; set; }
        /// <summary>
        /// Dictionary keys are unique, so each variable name maps to exactly one source; no member
        /// here is initialized, so all start null.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }
        public List<SortOrderEntity> SortOrder { get; set; }
        public List<string> FormulaVariableNames { get; set; }
    }
}
