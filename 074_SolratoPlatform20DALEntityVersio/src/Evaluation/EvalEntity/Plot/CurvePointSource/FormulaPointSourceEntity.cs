/*
 * A curve source computed from a named formula with a unit. VariableTable maps names to the curve
 * sources they read, while FormulaVariableNames and SortOrder are kept as separate lists. All
 * reference properties start null.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource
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
