/*
 * A table column whose cells are read-only text taken from each row by a caller-supplied function,
 * with a flag that marks the cells as numeric.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class CurveDataColumnViewModel : VariableTableColumnViewModel
    {
        private readonly Func<VariableEditorRowViewModel, string> _dataExtractor;
        private readonly bool _numeric;

        /// <summary>
        /// Creates a column with no major (group) header, only a title.
        /// </summary>
        public CurveDataColumnViewModel(string title, Func<VariableEditorRowViewModel, string> dataExtractor, bool numeric) : this(null, title, dataExtractor, numeric)
        {
        }

        public CurveDataColumnViewModel(string major, string minor, Func<VariableEditorRowViewModel, string> dataExtractor, bool numeric) : base(major, minor)
        {
            _dataExtractor = dataExtractor;
            _numeric = numeric;
        }

        protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
        {
            // The extractor runs once when the cell is created and the string is stored, so later
            // changes to the row are not reflected in this cell.
            return new ReadOnlyVariableTableCellViewModel(_dataExtractor.Invoke(curve), _numeric);
        }
    }
}
