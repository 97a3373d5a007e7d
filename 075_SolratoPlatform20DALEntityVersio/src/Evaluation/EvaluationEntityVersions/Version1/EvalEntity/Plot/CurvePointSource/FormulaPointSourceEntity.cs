/*
 * A curve source that computes points from a named formula with a unit.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }

        public string Formula { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// UseAllCurves is a plain flag stored with the formula; how it is applied is decided by
        /// the code that reads it.
        /// </summary>
        public bool UseAllCurves { get; set; }

        /// <summary>
        /// Maps variable names to curve sources. Values are the base type, so a variable can itself
        /// be another formula source.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

        public List<SortOrderEntity> SortOrder { get; set; }

        public List<string> FormulaVariableNames { get; set; }
    }
}
