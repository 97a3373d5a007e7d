using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    /// <summary>
    /// Dialog for renaming an existing formula column. The new name is written to the calculation
    /// only when Rename is confirmed.
    /// </summary>
    public class RenameCalculationDialogViewModel : DialogViewModelBase
    {
        private readonly IFormulaColumn _calculation;
        private DelegateCommand _renameColumn;
        private string _columnCaption;
        private readonly IColumnCalculator _columnCalculator;

        public DelegateCommand RenameColumnCommand
        {
            get
            {
                // The command is created once and cached, so RaiseCanExecuteChanged reaches the
                // same instance the button is bound to.
                return _renameColumn ?? (_renameColumn = new DelegateCommand(OnApplyRename, CaptionOk));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // A new command is built on each get. This is harmless because the constructor
                // reads it once to bind the Cancel button.
                return new DelegateCommand(OnRequestClosed);
            }
        }

        public string ColumnCaption
        {
            get
            {
                return _columnCaption;
            }
            set
            {
                SetColumnCaptionWithValidation(value);
            }
        }

        private void SetColumnCaptionWithValidation(string value)
        {
            SetColumnCaption(value);
            // The caption is stored before validating, because the validator and the error message
            // both read _columnCaption.
            HandleStringValidation(() => ColumnCaption, CalculationDialogViewModel.VerifyCaption().ValidateFormulaName(_columnCalculator, _columnCaption));
        }

        private void SetColumnCaption(string value)
        {
            _columnCaption = value;
            // Rename enablement depends on the caption, so it must be re-queried on every change.
            RenameColumnCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => ColumnCaption);
        }
 
        public RenameCalculationDialogViewModel(IFormulaColumn calculation, IColumnCalculator columnCalculator) : base("Rename")
        {
            _calculation = calculation ?? throw new ArgumentNullException("calculation");
            _columnCalculator = columnCalculator;
            // The field is set directly so that opening the dialog runs no validation and shows no
            // error for the current name.
            _columnCaption = _calculation.Name;

            // The base buttons are replaced so that only Rename (the default) and Cancel appear.
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Rename", RenameColumnCommand, isCancel: false, isDefault: true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CancelCommand, isCancel: true, isDefault: false));

            RaisePropertyChanged(() => ColumnCaption);
        }

        protected override string CreateStringValidationErrorMessageProtected(StringValidationProblemType problemType, int minLength, int maxLength)
        {
            // Passes the current caption so the duplicate-name message can quote it.
            return ValidationFormulaName.CreateFormulaNameValidationErrorMessage(problemType, minLength, maxLength, _columnCaption);
        }

        private void OnApplyRename()
        {
            _calculation.Name = ColumnCaption;
            OnRequestClosed();
        }

        private bool CaptionOk()
        {
            // This uses the same trimmed comparison as ValidateFormulaName. A null calculator
            // skips the duplicate check here, while ValidateFormulaName, called from
            // SetColumnCaptionWithValidation, calls it unguarded.
            return !string.IsNullOrEmpty(ColumnCaption.Trim()) && (_columnCalculator == null || !_columnCalculator.DoColumnCaptionExist(ColumnCaption.Trim()));
        }
    }
}
