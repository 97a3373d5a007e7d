/*
 * Describes a formula-based point source: its name, formula text, unit, an all-curves flag, a
 * variable table, a sort order and the formula's variable names. As a CurveSourceEntity it can
 * fill axis and data label source slots.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public bool UseAllCurves { get; set; }
        /// <summary>
        /// Keyed by string with CurveSourceEntity values, so a formula source can contain further
        /// sources, including other formula sources; this and the two lists stay null until
        /// assigned.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }
        public List<SortOrderEntity> SortOrder { get; set; }
        public List<string> FormulaVariableNames { get; set; }
    }
}
