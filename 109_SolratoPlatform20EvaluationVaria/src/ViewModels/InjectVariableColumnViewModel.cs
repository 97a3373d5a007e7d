/*
 * A table column for one injection variable, identified by injection type, index and sub-index.
 * For each row it looks up the matching injection, gets the VariableModel from the supplied
 * extractor, and chooses the cell type from the model's flags.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class InjectVariableColumnViewModel : VariableTableColumnViewModel
    {
        private readonly Func<EditCurvesModel, IInjectionModel, int, VariableModel> _dataExtractor;

        public override InjectionTypeAndIndexAndSubIndexModel TypeAndIndexAndSubIndex { get; }

        internal InjectVariableColumnViewModel(string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex, Func<EditCurvesModel, IInjectionModel, int, VariableModel> dataExtractor) : base(
             major, minor)
        {
            TypeAndIndexAndSubIndex = typeAndIndexAndSubIndex;
            SubInjectIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
            _dataExtractor = dataExtractor;
        }

        /// <summary>
        /// Returns an empty cell when there is no row, no matching injection, or too few
        /// sub-injections.
        /// </summary>
        protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
        {
            if (curve == null)
            {
                return new EmptyCellViewModel();
            }

            IInjectionModel injectionModel = FindInject(curve, TypeAndIndexAndSubIndex);

            // Example: with SubInjectIndex 1 and an injection that has 1 sub-injection (only index
            // 0), 1 >= 1 holds, so the cell is empty instead of reading out of range.
            if (injectionModel == null || SubInjectIndex >= injectionModel.SubInjectionCount(SubInjectionFilter.All))
            {
                return new EmptyCellViewModel();
            }

            VariableModel model = _dataExtractor(curve.Model, injectionModel, SubInjectIndex);

            // The lock check comes before the numeric check, so a locked numeric variable is shown
            // read-only and still marked numeric.
            if (model.IsGxPLocked)
            {
                return new GxPLockedCellViewModel(model.Value, model.IsNumeric);
            }

            if (model.IsNumeric)
            {
                // Assumes every model flagged IsNumeric is a NumericVariableModel, otherwise the
                // cast throws; negative numbers are turned off for these cells.
                return new NumericEditableVariableTableCellViewModel((NumericVariableModel)model, false);
            }
            
            return new EditableVariableTableCellViewModel(model);
        }
    }
}
