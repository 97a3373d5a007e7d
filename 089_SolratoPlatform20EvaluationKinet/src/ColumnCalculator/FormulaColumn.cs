/*
 * Defines a result table column whose value comes from evaluating a formula for a row, with the
 * formula's names bound to other result table columns. CreateVariableTable maps the names found in
 * a formula to columns from an alias table. IsFormulaOK test-evaluates the formula with every
 * variable set to 1.0. GetValue binds each bound column's row value and evaluates. Name, formula,
 * unit and variable names are read and written through the entity, so the entity holds the
 * column's state, and equality is by entity name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator
{
	public class FormulaColumn : IResultTableColumn, IFormulaColumn
	{
		public ResultTableFormulaColumnEntity Entity { get; }

		public Dictionary<string, IResultTableColumn> VariablesTable { get; }

		public FormulaColumn(ResultTableFormulaColumnEntity entity, Dictionary<string, IResultTableColumn> variablesTable)
		{
			Entity = entity;
			VariablesTable = variablesTable;
		}

		public FormulaColumn(string name, string formula, string unit,
			Dictionary<string, IResultTableColumn> variablesTable, List<string> formulaVariableNames)
		{
			Entity = CreateDefaultEntity();
			Name = name;
			Formula = formula;
			Unit = unit;
			VariablesTable = variablesTable;
			FormulaVariableNames = formulaVariableNames;
		}

		public static ResultTableFormulaColumnEntity CreateDefaultEntity()
		{
			return new ResultTableFormulaColumnEntity
			{
				Formula = string.Empty,
				Name = string.Empty,
				Unit = string.Empty,
				FormulaVariableNames = new List<string>(),
				VariableTable = new Dictionary<string, ResultColumnEntity>()
			};
		}

		public string Name
		{
			get { return Entity.Name; }
			set { Entity.Name = value; }
		}

		public string Formula
		{
			get { return Entity.Formula; }
			private set { Entity.Formula = value; }
		}

		public string Unit
		{
			get { return Entity.Unit; }
			private set { Entity.Unit = value; }
		}

		public List<string> FormulaVariableNames
		{
			get { return Entity.FormulaVariableNames; }
			private set { Entity.FormulaVariableNames = value; }
		}

		public IComparable GetValue(SeriesModel row)
		{
			// A new evaluator is built on each call, so variable values from one row never carry
			// over to the next.
			var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

			foreach (var variableName in VariablesTable.Keys)
			{
				var column = VariablesTable[variableName];
				if (column?.GetValue(row) == null)
				{
					// Return null if any parameter value (scalar or function parameter) is null!
					return null;
				}
				// Each column is asked for the row value twice, once for the null check and once
				// here, and the value is converted to double with the invariant culture.
				evaluator.SetVariableValue(variableName, Convert.ToDouble(column.GetValue(row), CultureInfo.InvariantCulture));
			}

			var result = evaluator.Evaluate(Formula);
			if (result.IsNA() || result.IsError())
			{
				return null;
			}
			// A formula that FormulaCalculator does not judge numeric yields a boolean instead of
			// a number.
			if (!IsNumeric)
			{
				return result.GetBoolean();
			}
			return result.GetNumber();
		}

		private static object FormulaOK(Dictionary<string, IResultTableColumn> variablesTable, string formula)
		{
			var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
			foreach (var variableName in variablesTable.Keys)
			{
				// The dummy value 1.0 tests only that the formula evaluates with its names bound,
				// not how it behaves on real row data.
				evaluator.SetVariableValue(variableName, 1.0);
			}
			return FormulaCalculator.EvaluateFormula(evaluator, formula);
		}

		public static bool IsFormulaOK(string formula, Dictionary<string, IResultTableColumn> variablesTable)
		{
			try
			{
				// A null result or an ExpressionEvaluatorException both count as an invalid
				// formula; other exceptions propagate to the caller.
				return FormulaOK(variablesTable, formula) != null;
			}
			catch (ExpressionEvaluatorException)
			{
				return false;
			}
		}

		public bool IsNumeric
		{
			get { return FormulaCalculator.IsFormulaNumeric(Formula); }
		}

		public ValueFormatType ContentType(SeriesModel row)
		{
			return IsNumeric ? ValueFormatType.ThreeDigitsFixedPointOrScientific : ValueFormatType.Text;
		}

		public static Dictionary<string, IResultTableColumn> CreateVariableTable(string formula,
			Dictionary<string, IResultTableColumn> columnAliasTable)
		{
			var table = new Dictionary<string, IResultTableColumn>();
			// A null or empty formula throws before any parsing.
			if (string.IsNullOrEmpty(formula))
			{
				throw new FormulaErrorException("Missing formula!");
			}
			// Names the evaluator does not know are treated as column aliases, and any name
			// missing from the alias table throws.
			var unknowns = new ExpressionEvaluator(CultureInfo.InvariantCulture).FindUnknownFunctionsAndVariables(formula);

			var variables = unknowns.Variables;
			foreach (var variable in variables)
			{
				if (!columnAliasTable.Keys.Contains(variable))
				{
					throw new FormulaErrorException("Invalid variable in formula: " + variable);
				}
				table.Add(variable, columnAliasTable[variable]);
			}
			foreach (var function in unknowns.Functions)
			{
				if (!columnAliasTable.Keys.Contains(function))
				{
					throw new FormulaErrorException("Invalid variable in formula: " + function + "()");
				}
				// A name used both as a variable and as a function, such as x and x(), is added
				// only once.
				if (!table.ContainsKey(function))
				{
					table.Add(function, columnAliasTable[function]);
				}
			}

			return table;
		}

		public bool IsDependentOnColumn(IResultTableColumn column)
		{
			// Dependency uses the columns' own Equals, so for formula columns it compares entity
			// names.
			return VariablesTable.Values.ToList().Any(c => c.Equals(column));
		}

		protected bool Equals(FormulaColumn other)
		{
			return Equals(Entity.Name, other.Entity.Name);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// An exact type match is required, so an instance of a derived type never equals a
			// FormulaColumn.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((FormulaColumn) obj);
		}

		public override int GetHashCode()
		{
			return Entity?.GetHashCode() ?? 0;
		}

		public static bool operator ==(FormulaColumn left, FormulaColumn right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(FormulaColumn left, FormulaColumn right)
		{
			return !Equals(left, right);
		}
	}


}
