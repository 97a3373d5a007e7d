/*
 * Evaluates a table formula once per curve row by binding each variable to that row's value from
 * its curve point source and evaluating with invariant culture. A variable written as a function
 * call reaches the evaluator's UnknownFunction event, and the handler picks a mode by argument
 * count. One argument locks to an absolute 1-based row. Two shift relative to the current row.
 * Three shift only on rows that fall on a step pattern from a start row. ValueFor stores the
 * active row and a fresh dependency list in fields that the handlers read and fill, and
 * GetRowDependencies reads that list right after each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables
{
    public class PlotFormulaCalculator : FormulaCalculator
    {
        /// <summary>
        /// Rows in table order; every row number and offset in the row functions is a position in
        /// this list.
        /// </summary>
        private readonly List<ICurveModel> _allCurves;
        /// <summary>
        /// Rows referenced by the most recent ValueFor call; replaced by a new list at the start of
        /// each call.
        /// </summary>
        private List<ICurveModel> _dependentRows;
        private bool _isFormulaDependentOnOtherRows;
        /// <summary>
        /// Row being evaluated; relative offsets are measured from its index in _allCurves.
        /// </summary>
        private ICurveModel _activeCurveModel;

        public PlotFormulaCalculator(string formula, Dictionary<string, ICurvePointSource> variablesTable, List<ICurveModel> allCurves)
            : base(formula, variablesTable)
        {
            _allCurves = allCurves;
            _dependentRows = null;
            _isFormulaDependentOnOtherRows = false;
            _activeCurveModel = null;
        }

        public override bool IsFormulaOK()
        {
            try
            {
                // True when at least one row yields a value; a null curve list or any exception
                // gives false.
                return _allCurves?.Any(c => ValueFor(c) != null) ?? false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Dictionary<ICurveModel, List<ICurveModel>> GetRowDependencies
        {
            get
            {
                var rowDependencies = new Dictionary<ICurveModel, List<ICurveModel>>();
                foreach (var curveModel in _allCurves)
                {
                    // Called only for its side effect on _dependentRows; if a variable lacks a
                    // value for this row, ValueFor returns early and the row's list stays empty.
                    ValueFor(curveModel);
                    rowDependencies[curveModel] = _dependentRows;
                }

                return rowDependencies;
            }
        }

        public override object ValueFor(ICurveModel obj)
        {
            // A new evaluator per row keeps variable values from one row from carrying into the
            // next.
            var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            _activeCurveModel = obj;
            _dependentRows = new List<ICurveModel>();
            // Subscribed before any evaluation so that variable-as-function calls resolve through
            // the row handlers below.
            evaluator.UnknownFunction += ConvertRowSkippingOrAbsolutePos;
            foreach (var variable in VariablesTable.Keys)
            {
                var columnOfInterest = VariablesTable[variable];
                // The source's ValueFor is called twice, once to test for null and once to
                // convert.
                if (columnOfInterest != null && columnOfInterest.ValueFor(obj) != null)
                {
                    evaluator.SetVariableValue(variable, Convert.ToDouble(columnOfInterest.ValueFor(obj), CultureInfo.InvariantCulture));
                }
                else
                {
                    // One variable without a value for this row makes the whole result null.
                    return null;
                }
            }

            return EvaluateFormula(evaluator, Formula);
        }

        /// <summary>
        /// Dry run with every variable set to 1, used to detect whether the formula calls any
        /// variable as a function. RowDependent only sets the flag, and any exception is swallowed,
        /// so whatever the flag holds at that point is returned.
        /// </summary>
        public bool IsFormulaDependentOnOtherRows()
        {
            try
            {
                _isFormulaDependentOnOtherRows = false;
                var evaluator = new ExpressionEvaluator();
                evaluator.UnknownFunction += RowDependent;
                foreach (var variable in VariablesTable.Keys)
                {
                    if (VariablesTable[variable] != null)
                    {
                        evaluator.SetVariableValue(variable, 1d);
                    }
                    else
                    {
                        // A variable with no source reports no dependency and skips evaluation.
                        return false;
                    }
                }
                evaluator.Evaluate(Formula);
                evaluator.UnknownFunction -= RowDependent;
            }
            catch (Exception)
            {
            }

            return _isFormulaDependentOnOtherRows;
        }

        private void RowDependent(object sender, UnknownFunctionEventArgs e)
        {
            _isFormulaDependentOnOtherRows = true;
        }

        private void ConvertRowSkippingOrAbsolutePos(object sender, UnknownFunctionEventArgs e)
        {
            var variable = e.Name;
            // Only names in VariablesTable may be used as row functions; any other name fails the
            // evaluation.
            if (!VariablesTable.ContainsKey(variable))
            {
                throw new ArgumentException(variable + "() does not exist as variable");
            }

            var columnOfInterest = VariablesTable[variable];

            // For example, x(3) locks to row 3, x(;-1) reads the previous row, and x(;-1;2) does
            // the same only on rows in the step pattern starting at row 2.
            switch (e.ParameterArray.Count)
            {
                case 1:
                    ConvertForLockedRow(e, columnOfInterest);
                    break;
                case 2:
                    ConvertForRowSkippingMode(e, columnOfInterest);
                    break;
                case 3:
                    ConvertForGroupMode(columnOfInterest, e);
                    break;
                
                default:
                    throw new ArgumentException("Function" + variable + " not supported");
            }
        }

        private void ConvertForLockedRow(UnknownFunctionEventArgs e, ICurvePointSource column)
        {
            // The argument is a row number counted from 1; with 5 rows, 5 reads _allCurves[4],
            // while 0 or 6 throw.
            if (!e.ParameterArray[0].TryGetInteger(out var requestedRow, null))
            {
                throw new ArgumentException("Incorrect index inside (index)");
            }

            if (_allCurves == null || requestedRow <= 0 || requestedRow > _allCurves.Count)
            {
                throw new ArgumentException("Index outside range (index)");
            }

            var rowOfInterest = _allCurves[requestedRow - 1];
            CalculateCurveResponse(e, rowOfInterest, column);
        }

        private void ConvertForRowSkippingMode(UnknownFunctionEventArgs e, ICurvePointSource column)
        {
            // Only the second argument, the offset, is read; the first is not used here.
            if (!e.ParameterArray[1].TryGetInteger(out var rowSkip, null))
            {
                throw new ArgumentException("Incorrect index inside (;index)");
            }

            // Offsets beyond the row count throw, while in-range offsets that land outside the
            // table give an empty cell.
            if (_allCurves == null || rowSkip < -_allCurves.Count || rowSkip > _allCurves.Count)
            {
                throw new ArgumentException("Incorrect index inside (;index)");
            }

            var currentRowIndex = _allCurves.IndexOf(_activeCurveModel);
            // For example, at index 2 an offset of -1 reads index 1, but an offset of -3 reaches
            // -1 and gives an empty cell instead of an error.
            if ((currentRowIndex + rowSkip < 0 || currentRowIndex + rowSkip >= _allCurves.Count))
            {
                SetEmptyCell(e);
                return;
            }

            var rowOfInterest = _allCurves[currentRowIndex + rowSkip];
            CalculateCurveResponse(e, rowOfInterest, column);
        }

        private void ConvertForGroupMode(ICurvePointSource column, UnknownFunctionEventArgs e)
        {
            if (e.ParameterArray.Count != 3)
            {
                return;
            }

            if (_allCurves == null || _allCurves.Count == 0)
            {
                SetEmptyCell(e);
                return;
            }

            if (!e.ParameterArray[1].TryGetInteger(out var rowSkip, null))
            {
                throw new ArgumentException("Incorrect index inside (;index;)");
            }

            if (_allCurves == null || rowSkip < -_allCurves.Count || rowSkip > _allCurves.Count)
            {
                throw new ArgumentException("Incorrect index inside (;index;)");
            }

            // The start row is counted from 1 and must lie inside the table.
            if (!e.ParameterArray[2].TryGetInteger(out var requestedStartRow, null) || requestedStartRow <= 0 || requestedStartRow > _allCurves.Count)
            {
                throw new ArgumentException("Incorrect start row inside (;;startRow)");
            }

            var currentRowIndex = _allCurves.IndexOf(_activeCurveModel);
            // Rows before the start row stay empty.
            if (currentRowIndex < requestedStartRow - 1)
            {
                SetEmptyCell(e);
                return;
            }

            // Step is |offset|+1. With start row 2 and offset -1 the step is 2: index 1 gives 0,
            // remainder 0, and reads index 0; index 2 gives 1 and stays empty; index 3 gives 2 and
            // reads index 2.
            Math.DivRem((currentRowIndex + 1 - requestedStartRow), (Math.Abs(rowSkip) + 1), out var rem);
            if (rem != 0)
            {
                SetEmptyCell(e);
                return;
            }

            if ((currentRowIndex + rowSkip < 0 || currentRowIndex + rowSkip >= _allCurves.Count))
            {
                SetEmptyCell(e);
                return;
            }

            var rowOfInterest = _allCurves[currentRowIndex + rowSkip];
            CalculateCurveResponse(e, rowOfInterest, column);
        }

        protected override void CalculateCurveResponse(UnknownFunctionEventArgs e, ICurveModel rowOfInterest, ICurvePointSource column)
        {
            // Each distinct referenced row is recorded before delegating, so GetRowDependencies
            // sees it.
            if (!_dependentRows.Contains(rowOfInterest))
            {
                _dependentRows.Add(rowOfInterest);
            }

            base.CalculateCurveResponse(e, rowOfInterest, column);
        }
    }
}
