using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    /// <summary>
    /// Adds the alias-to-source table that formulas are resolved against.
    /// </summary>
    public abstract class CurvePointSourceDialogModel : CalculationDialogModelBase
    {
        // columnAliasTable key = A alias
        //                   value = curvePointSource
        public Dictionary<string, ICurvePointSource> ColumnAliasTable { get; protected set; }
    
        protected IColumnCalculatorData ColumnCalculatorData { get; }

        protected CurvePointSourceDialogModel(IColumnCalculatorData columnCalculatorData)
        {
            ColumnCalculatorData = columnCalculatorData;
        }

        /// <summary>
        /// Aliases follow the order of AvailableFormulaVariables, so reordering that list changes
        /// which alias refers to which column. Generated aliases are unique per index, so Add
        /// cannot collide.
        /// </summary>
        private void CreateColumnAliasTable()
        {
            ColumnAliasTable = new Dictionary<string, ICurvePointSource>();

            int index = 0;
            foreach (ICurvePointSource curvePointSource in ColumnCalculatorData.AvailableFormulaVariables())
            {
                string alias = GetAlias(ColumnAliases, index);
                ColumnAliasTable.Add(alias, curvePointSource);
                index++;
            }
        }

        public virtual Dictionary<string, ICurvePointSource> CreateVariableTable()
        {
            return FormulaPointSource.CreateVariableTable(Formula, ColumnAliasTable, FormulaPointSource.NoInfoToVariableTable);
        }

        public virtual FormulaPointSource CreateFormulaPointSource(string caption, Dictionary<string, ICurvePointSource> variableTable, List<string> formulaVariableNames)
        {
            // Returns null unless a subclass overrides it.
            return null;
        }

        public override void Update()
        {
            // The base reset runs first, and the alias table is then rebuilt from the current
            // variables. Before the first Update, ColumnAliasTable is null.
            base.Update();
            CreateColumnAliasTable();
        }
    }
}
