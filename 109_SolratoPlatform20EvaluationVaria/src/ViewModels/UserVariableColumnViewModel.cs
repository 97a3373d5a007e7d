/*
 * Supplies a column for one user-defined variable of an injection, identified by injection type,
 * index and sub-index together with the variable key. For each row it finds the matching injection
 * and the variable whose key equals the column's minor heading text. It builds the variable model
 * through the shared variables model, then picks a locked, numeric or text cell for it. A missing
 * row, injection or variable gets an empty cell.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.VariableEditor.Models;

    public class UserVariableColumnViewModel : VariableTableColumnViewModel
    {
        private readonly VariablesModel _model;
        public override InjectionTypeAndIndexAndSubIndexModel TypeAndIndexAndSubIndex { get; }
        public override bool? Numeric { get; }
        public override bool IsUserAddedColumn { get; }

        internal UserVariableColumnViewModel(string major, string minor,
            InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex, VariablesModel model,
            bool isAddedUserDefinedVariable, bool numeric) : base(major, minor)
        {
            TypeAndIndexAndSubIndex = typeAndIndexAndSubIndex;
            SubInjectIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
            _model = model;
            IsUserAddedColumn = isAddedUserDefinedVariable;
            Numeric = numeric;
        }

        protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
        {
            if (curve == null)
            {
                return new EmptyCellViewModel();
            }

            var inject = FindInject(curve, TypeAndIndexAndSubIndex);
            if (inject == null)
            {
                return new EmptyCellViewModel();
            }

            var variable = inject.UserDefinedVariables.FirstOrDefault(v => v.Key.Equals(MinorHeadingText));
            if (variable == null)
            {
                return new EmptyCellViewModel();
            }

            var cell = _model.UserDefinedVariableModel(curve.Model, inject, SubInjectIndex, variable);

            // The variable model is registered with the column before the lock check, so models
            // behind locked cells are registered as well.
            AddVariableModel(cell);
            if (cell.IsGxPLocked)
            {
                return new GxPLockedCellViewModel(cell.Value, cell.IsNumeric);
            }

            // A model that reports IsNumeric must be a NumericVariableModel, or the cast throws
            // InvalidCastException.
            return cell.IsNumeric
                ? new NumericEditableVariableTableCellViewModel((NumericVariableModel)cell, true)
                : new EditableVariableTableCellViewModel(cell);
        }
    }
}
