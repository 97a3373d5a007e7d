/*
 * Formula-based curve point source: a named formula with a unit, its variable names, a map from
 * each variable name to another curve source, and a sort order. Because the map values are curve
 * sources, sources can nest. With no constructor, every collection is null on a new instance.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource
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
