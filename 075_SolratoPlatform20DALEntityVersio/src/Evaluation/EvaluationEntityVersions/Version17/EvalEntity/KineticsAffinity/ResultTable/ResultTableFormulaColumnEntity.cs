/*
 * Describes a computed result column: a named formula with a unit, a table mapping strings to
 * other result columns, and a list of formula variable names.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    public class ResultTableFormulaColumnEntity: ResultColumnEntity
    {
        public string Name { get; set; }

        public string Formula { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Values may be any column kind, another formula column included.
        /// </summary>
        public Dictionary<string, ResultColumnEntity> VariableTable { get; set; }
        
        public List<string> FormulaVariableNames { get; set;}
    }
}
