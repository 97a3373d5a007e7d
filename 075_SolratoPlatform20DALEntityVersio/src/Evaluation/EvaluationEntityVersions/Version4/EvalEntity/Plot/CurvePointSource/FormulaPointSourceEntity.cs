/*
 * A curve source that computes its points from a named formula with a unit. It maps the formula's
 * variable names to other curve sources and keeps a sort order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        public string Name { get; set; }

        public string Formula { get; set; }

        public string Unit { get; set; }

        public bool UseAllCurves { get; set; }

        /// <summary>
        /// The values are typed as the base CurveSourceEntity, so any subclass can appear here,
        /// including another formula source.
        /// </summary>
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

        public List<SortOrderEntity> SortOrder { get; set; }

        public List<string> FormulaVariableNames { get; set; }
    }
}
