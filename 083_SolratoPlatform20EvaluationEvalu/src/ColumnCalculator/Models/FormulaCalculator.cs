/*
 * Evaluates a formula for one curve. Each variable name is bound to the value its point source
 * gives for that curve, and the evaluator runs with invariant culture. The result is a number, or
 * a boolean when the formula contains '<', '>' or '='. NA or error results come back as null.
 * IsFormulaOK test-runs the formula with every variable set to 1.0. CalculateCurveResponse and
 * SetEmptyCell build return tokens for unknown-function callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class FormulaCalculator
    {
        protected Dictionary<string, ICurvePointSource> VariablesTable
        {
            get;
        }

        protected string Formula
        {
            get;
            set;
        }

        public FormulaCalculator(string formula,
            Dictionary<string, ICurvePointSource> variablesTable)
        {
            Formula = formula;
            VariablesTable = variablesTable;
        }

        /// <summary>
        /// Any exception from the trial run counts as invalid, as does an NA or error result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool IsFormulaOK()
        {
            try
            {
                var value = FormulaOK();
                return value != null;
            }
            catch
            {
                return false;
            }
        }

        public bool IsNumeric
        {
            get
            {
                return IsFormulaNumeric(Formula);
            }
        }

        /// <summary>
        /// Example: "a+b" is numeric, while "a&gt;b" and "a&lt;=b" are boolean. A null formula
        /// throws.
        /// </summary>
        public static bool IsFormulaNumeric(string formula)
        {
            return !formula.Contains('<') && !formula.Contains('>') && !formula.Contains('=');
        }

        public virtual object ValueFor(ICurveModel obj)
        {
            var calculator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            // If any variable has no value for the curve, the whole result is null and the formula
            // is never evaluated.
            foreach (var variableName in VariablesTable.Keys)
            {
                var value = GetValue(VariablesTable[variableName], obj);
                if (value != null)
                {
                    calculator.SetVariableValue(variableName, value.Value);
                }
                else
                {
                    return null;
                }
            }

            return EvaluateFormula(calculator, Formula);
        }

        /// <summary>
        /// ICalculable values win over IConvertible. Convertible values are converted to double
        /// with invariant culture, so the string "2.5" becomes 2.5. A null column, a null value or
        /// any other type gives null.
        /// </summary>
        private static double? GetValue(ICurvePointSource column, ICurveModel obj)
        {
            var value = column?.ValueFor(obj);

            var calculable = value as ICalculable;
            if (calculable != null)
            {
                return calculable.CalculableValue;
            }

            var convertible = value as IConvertible;
            return convertible == null ? null : Convert.ToDouble(convertible, CultureInfo.InvariantCulture);
        }

        public static object EvaluateFormula(ExpressionEvaluator evaluator, string formula)
        {
            // NA and error tokens become null, the same "no value" answer as a missing variable.
            var token = evaluator.Evaluate(formula);
            if (token.IsNA() || token.IsError())
            {
                return null;
            }
            return IsFormulaNumeric(formula) ? token.GetNumber(null) : token.GetBoolean();
        }

        /// <summary>
        /// Every variable is set to 1.0, so a formula whose value at those inputs is NA or an error
        /// is reported as not OK.
        /// </summary>
        private object FormulaOK()
        {
            var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            foreach (var parameterName in VariablesTable.Keys)
            {
                evaluator.SetVariableValue(parameterName, 1.0);
            }

            return EvaluateFormula(evaluator, Formula);
        }

        protected virtual void CalculateCurveResponse(UnknownFunctionEventArgs e, ICurveModel rowOfInterest,
            ICurvePointSource column)
        {
            // A null value becomes an NA token. Otherwise the value is converted to double with
            // invariant culture, which throws for types that cannot convert.
            var value = column.ValueFor(rowOfInterest);

            if (value == null)
            {
                SetEmptyCell(e);
            }
            else
            {
                var result = new Token(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                e.ReturnValue = result;
            }
        }

        protected static void SetEmptyCell(UnknownFunctionEventArgs e)
        {
            // The NA token makes the whole formula evaluate to NA, which EvaluateFormula turns
            // into null.
            var errorValue = new Token();
            errorValue.SetNA("#NA");
            e.ReturnValue = errorValue;
        }
    }
}
