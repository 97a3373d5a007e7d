/*
 * Template for a formula curve source: a name, the formula text, a unit and a UseAllCurves flag.
 * It also holds a variable table of nested sources keyed by name, a sort order list and the
 * formula's variable names. These last three can only be replaced through their Set methods, which
 * store the given instance as is.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class FormulaSourceTemplateModel : CurveSourceTemplateModel
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }
        public bool UseAllCurves { get; set; }
        
        public void SetVariableTable(Dictionary<string, CurveSourceTemplateModel> newTable)
        {
            this.VariableTable = newTable;
        }

        public Dictionary<string, CurveSourceTemplateModel> VariableTable { get; private set; }

        public void SetSortOrder(List<SortOrderTemplateModel> newSortOrder)
        {
            this.SortOrder = newSortOrder;
        }

        public List<SortOrderTemplateModel> SortOrder { get; private set; }

        public void SetFormulaVariableNames(List<string> newVariableNames)
        {
            this.FormulaVariableNames = newVariableNames;
        }

        public List<string> FormulaVariableNames { get; private set; }
    }
}
