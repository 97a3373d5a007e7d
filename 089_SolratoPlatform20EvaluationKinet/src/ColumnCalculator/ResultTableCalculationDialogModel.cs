/*
 * Backs the formula dialog for result table columns. Update rebuilds the alias table from the
 * available formula variables, and the formula checks resolve the formula's names through that
 * table. CalculateFormulaCorrectness caches its result, which CheckFormulaIsOk then returns.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator
{
	public class ResultTableCalculationDialogModel : CalculationDialogModelBase
	{
		internal readonly IResultTableColumnCalculatorData Columns;
		public Dictionary<string, IResultTableColumn> ColumnAliasTable { get; private set; }
		private bool _formulaOK;

		public ResultTableCalculationDialogModel(IResultTableColumnCalculatorData columns)
		{
			Columns = columns;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected override void CalculateFormulaCorrectness()
		{
			// Any exception, including a missing formula or an unknown variable from
			// CreateVariableTable, marks the formula invalid.
			try
			{
				var variableTable = CreateVariableTable();
				_formulaOK = FormulaColumn.IsFormulaOK(Formula, variableTable);
			}
			catch (Exception)
			{
				_formulaOK = false;
			}
		}

		public override bool CheckFormulaIsOk()
		{
			return _formulaOK;
		}

		public Dictionary<string, IResultTableColumn> CreateVariableTable()
		{
			// Update must have run first, since ColumnAliasTable is only set there.
			return FormulaColumn.CreateVariableTable(Formula, ColumnAliasTable);
		}

		public override void Update()
		{
			base.Update();
			CreateColumnAliasTable();
		}

		private void CreateColumnAliasTable()
		{
			// The table is rebuilt from scratch. Aliases come from GetAlias by position, so the
			// first available column gets the alias at index 0.
			ColumnAliasTable = new Dictionary<string, IResultTableColumn>();
			var index = 0;
			foreach (var column in Columns.AvailableFormulaVariables())
			{
				var alias = GetAlias(ColumnAliases, index);
				ColumnAliasTable.Add(alias, column);
				index++;
			}
		}

		public FormulaColumn CreateFormulaColumn(string caption, Dictionary<string, IResultTableColumn> variableTable,
			List<string> formulaVariableNames)
		{
			return new FormulaColumn(caption, Formula, Unit, variableTable, formulaVariableNames);
		}
	}
}
