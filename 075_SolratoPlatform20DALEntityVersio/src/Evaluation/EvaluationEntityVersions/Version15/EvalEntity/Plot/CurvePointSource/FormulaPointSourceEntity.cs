/*
 * A curve source defined by a named formula with a unit, plus a string-keyed table mapping to
 * other curve sources, a sort order, variable names and an all-curves flag. Nested sources may
 * themselves be formulas. No member is initialized, so the collections start null.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    { 
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public bool UseAllCurves { get; set; }
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }
        public List<SortOrderEntity> SortOrder { get; set; }
        public List<string> FormulaVariableNames { get; set; }
    }
}
