/*
 * A curve source built from a formula string, with a name and unit, a table mapping variable names
 * to other curve sources, the list of variable names, a sort order and an all-curves flag.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }

        public string Formula { get; set; }

        public string Unit { get; set; }

        public bool UseAllCurves { get; set;}

        public Dictionary<string ,CurveSourceEntity> VariableTable { get; set; }

        public List<SortOrderEntity> SortOrder { get; set; }

        public List<string> FormulaVariableNames { get; set; }
    }
}
