using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    /// <summary>
    /// Model for a single formula over aliased columns. It caches formula correctness each time
    /// Formula changes.
    /// </summary>
    public class CalculationDialogModel : CurvePointSourceDialogModel
    {
        private bool _formulaOK;

        public CalculationDialogModel(IColumnCalculatorData columnCalculatorData) : base(columnCalculatorData)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void CalculateFormulaCorrectness()
        {
            try
            {
                // The variable table is built from the current ColumnAliasTable, so Update must
                // have run first.
                Dictionary<string, ICurvePointSource> variableTable = CreateVariableTable();
                var formulaCalculator = new FormulaCalculator(Formula, variableTable);
                _formulaOK = formulaCalculator.IsFormulaOK();
            }
            catch (Exception)
            {
                _formulaOK = false;
            }
        }

        public override bool CheckFormulaIsOk()
        {
            // Returns the cached result from the last Formula change. The formula is not
            // re-evaluated here.
            return _formulaOK;
        }

        public override FormulaPointSource CreateFormulaPointSource(string caption, Dictionary<string, ICurvePointSource> variableTable, List<string> formulaVariableNames)
        {
            return new FormulaPointSource(caption, Formula, Unit, variableTable, formulaVariableNames);
        }

        public override Dictionary<string, ICurvePointSource> CreateVariableTable()
        {
            return FormulaPointSource.CreateVariableTable(Formula, ColumnAliasTable,FormulaPointSource.NoInfoToVariableTable);
        }
    }
}
