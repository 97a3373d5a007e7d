/*
 * Curve source defined by a named formula with a unit. VariableTable maps variable names to other
 * curve sources, which may themselves be formulas, so sources can nest. FormulaVariableNames,
 * SortOrder and UseAllCurves complete the definition, and no collection is created here.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource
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
