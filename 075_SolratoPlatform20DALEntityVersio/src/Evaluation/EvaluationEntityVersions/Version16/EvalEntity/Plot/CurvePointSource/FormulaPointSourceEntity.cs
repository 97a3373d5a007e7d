/*
 * Curve source defined by a named formula with a unit. VariableTable maps string keys to the curve
 * sources that supply them, FormulaVariableNames lists variable names, and SortOrder holds sort
 * entries. All three collections stay null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource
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
