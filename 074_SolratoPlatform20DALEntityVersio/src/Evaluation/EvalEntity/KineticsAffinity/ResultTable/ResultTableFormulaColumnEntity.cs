/*
 * Result table column computed from a formula string, with a name and a unit. VariableTable maps
 * strings to ResultColumnEntity values, and FormulaVariableNames keeps a separate list of names.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class ResultTableFormulaColumnEntity : ResultColumnEntity
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public Dictionary<string, ResultColumnEntity> VariableTable { get; set; }
        public List<string> FormulaVariableNames { get; set; }
    }
}
