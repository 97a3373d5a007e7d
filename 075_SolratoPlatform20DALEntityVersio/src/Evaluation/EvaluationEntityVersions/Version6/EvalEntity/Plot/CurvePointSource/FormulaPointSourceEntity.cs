using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource
{
    public class FormulaPointSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Display name of the formula variable.
        /// </summary>
        public string Name { get; set; }

        // Set with the UI representation of the Formula
        // Metadata represented with {Name}
        public string Formula { get; set; }
        /// <summary>
        /// Unit shown for the formula result. It is not checked against the formula.
        /// </summary>
        public string Unit { get; set; }

        // If true, expression may refer to metadata on the selected curve
        // and data from all other curves.
        //
        // If false, expression may just refer to metadata and data 
        // on the selected curve.
        public bool UseAllCurves { get; set; }

        // Key is always N0, N1, N2, ..., N9.
        //
        // The different E-classes dictates the definition of N0, N1, ...
        public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

        // List may contain fewer entries than what VariableTable contains.
        public List<SortOrderEntity> SortOrder { get; set; }

        // List in standardised non-UI representation(i.e. N0, N1, ...)
        public List<string> FormulaVariableNames { get; set; }
    }
}
