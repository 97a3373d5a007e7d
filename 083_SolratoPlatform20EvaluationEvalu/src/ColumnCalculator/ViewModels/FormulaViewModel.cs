/*
 * Two-way translation between the formula text shown in the dialog and the formula stored in the
 * model. The conversions treat model text as using '.' for decimals and ',' between arguments,
 * while the view uses the culture's decimal symbol and ';' between arguments. A view character
 * that is not the culture's decimal symbol ('.' in comma cultures, ',' otherwise) is stored in the
 * model as the placeholder '\a' and restored on the way back. Setting Formula converts the text,
 * stores it in the model and calls FormulaChanged only when the model text changed.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public class FormulaViewModel : PropertyChangedNotifier
    {
        private readonly IFormulaModel _model;
        private readonly IFormulaViewModelCallback _callback;

        /// <summary>
        /// Point in viewFormula is decimal separator
        /// </summary>
        private const char Point = '.';
        /// <summary>
        /// Semicolon in viewFormula is comma separator
        /// </summary>
        private const char Semicolon = ';';
        /// <summary>
        /// Comma in viewFormula is comma separator 
        /// </summary> 
        private const char Comma = ',';
        /// <summary>
        /// Use character invalid to make a temporary placeholder for the decimal separator
        /// </summary>
        private const char Invalid = '\a';

        enum DecimalSeparator 
        {
            Point,
            Comma
        }

        readonly DecimalSeparator _viewDecimalSeparator;
        public string DecimalSymbol { get; }

        public string Formula
        {
            get { return ConvertToView(_model.Formula); }
            set
            {
                // Because the comparison is made in model form, a view edit that converts to the
                // same model text fires no callback.
                string newModelFormula = ConvertToModel(value);
                if (string.Equals(newModelFormula, _model.Formula, StringComparison.Ordinal))
                {
                    return;
                }

                _model.Formula = newModelFormula;
                _callback.FormulaChanged();
            }
        }

        public FormulaViewModel(IFormulaModel model, string numberDecimalSeparator, IFormulaViewModelCallback callback)
        {
            _model = model;
            _callback = callback;
            // Only a separator that is exactly ',' selects comma mode; any other culture separator
            // is treated as '.'.
            _viewDecimalSeparator = string.Equals(numberDecimalSeparator, Comma.ToString(), StringComparison.Ordinal) 
                ? DecimalSeparator.Comma : DecimalSeparator.Point;
            DecimalSymbol = (_viewDecimalSeparator == DecimalSeparator.Comma) ? Comma.ToString() : Point.ToString();
        }

        private string ConvertToView(string modelFormula)
        {
            if (modelFormula == null)
            {
                return null;
            }

            // All index sets are read before any substitution, so a swapped character is not
            // replaced twice; in a comma culture, model '1.5,2' becomes view '1,5;2'.
            FormulaBuilder viewFormula = new FormulaBuilder(modelFormula);
            IEnumerable<int> pointIndexes = viewFormula.GetIndexes(Point);
            IEnumerable<int> commaIndexes = viewFormula.GetIndexes(Comma);
            IEnumerable<int> invalidIndexes = viewFormula.GetIndexes(Invalid);
            if (_viewDecimalSeparator == DecimalSeparator.Comma)
            {
                viewFormula.SetCharacters(pointIndexes, Comma);
                viewFormula.SetCharacters(invalidIndexes, Point);
            }
            else
            {
                viewFormula.SetCharacters(invalidIndexes, Comma);
            }
            viewFormula.SetCharacters(commaIndexes, Semicolon);
            return viewFormula.ToString();
        }
        private string ConvertToModel(string viewFormula)
        {
            if (viewFormula == null)
            {
                return null;
            }

            // Inverse of ConvertToView. In a point culture, view '1,5' becomes model '1\a5', which
            // ConvertToView turns back into '1,5'; in a comma culture, '1,5;2' becomes '1.5,2'.
            FormulaBuilder modelFormula = new FormulaBuilder(viewFormula);
            IEnumerable<int> pointIndexes = modelFormula.GetIndexes(Point);
            IEnumerable<int> commaIndexes = modelFormula.GetIndexes(Comma);
            IEnumerable<int> semicolonIndexes = modelFormula.GetIndexes(Semicolon);
            if (_viewDecimalSeparator == DecimalSeparator.Comma)
            {
                modelFormula.SetCharacters(commaIndexes, Point);
                modelFormula.SetCharacters(pointIndexes, Invalid);
            }
            else
            {
                modelFormula.SetCharacters(commaIndexes, Invalid);
            }
            modelFormula.SetCharacters(semicolonIndexes, Comma);
            return modelFormula.ToString();
        }
    }
}
