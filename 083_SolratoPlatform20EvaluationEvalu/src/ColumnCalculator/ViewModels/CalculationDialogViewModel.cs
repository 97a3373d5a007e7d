/*
 * Abstract view model behind the column calculator dialog. Keypad commands and the selection-aware
 * insert and backspace edit the formula text through a FormulaViewModel, which converts the text
 * into the model and calls FormulaChanged back here. FormulaChanged keeps the column caption in
 * step with the formula until the user types a caption of their own, then re-runs validation and
 * refreshes the Create column command. Creating a column asks the derived class for a column
 * object through CreateFormulaColumn and hands it to the table. Derived classes also supply the
 * selectable columns through InitializeColumnViewModels. Create column is enabled only while the
 * model accepts the formula and the trimmed caption is non-empty and not reported as existing by
 * the table.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

#pragma warning disable 1591

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public abstract class CalculationDialogViewModel : DialogViewModelBase, ICalculationDialogCallback, ICalculationColViewModelCallback, IFormulaViewModelCallback
    {
        /// <summary>
        /// Table that receives the created column and is asked whether a caption already exists;
        /// CaptionOk treats a null table as having no captions.
        /// </summary>
        private readonly IColumnCalculator _tableViewModel;
        private IDialogService DialogService { get; }

        public RowSkippingCalculationDialogViewModel RowSkippingViewModel { get; }

        protected Models.ICalculationDialogModel Model { get; }

        /// <summary>
        /// The default caption is set before _formulaViewModel exists, so SetColumnCaption must not
        /// read Formula; its call to CommandCreateColumn creates that command lazily. The default
        /// command buttons are then replaced by Create column and Cancel, and model.Update runs
        /// last, once the formula and row-skipping helpers exist.
        /// </summary>
        protected CalculationDialogViewModel(Models.ICalculationDialogModel model, IColumnCalculator tableViewModel,
                                             IDialogService dialogService)
            : base("Column Calculator")
        {
            Model = model;
            DialogService = dialogService;
            _tableViewModel = tableViewModel;
            SetColumnCaption(GetColumnCaption());
            // A culture whose separator is exactly ',' gets comma decimals in the view; any other
            // culture gets '.'.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            _formulaViewModel = new FormulaViewModel(model, decimalSeparator, this);
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Create column", CommandCreateColumn, false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CommandCancel, true, false));
            // Stays null when the model does not use row skipping, which is why FormulaChanged
            // reaches it through ?.
            if (UseRowSkipping)
            {
                RowSkippingViewModel = new RowSkippingCalculationDialogViewModel(this);
            }
            model.Update();
        }

        public string DecimalSymbol => _formulaViewModel.DecimalSymbol;

        // Note: The following property is used by html, that's why we are disabling the analysis warning
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public int NoOfCurves => Model.NoOfCurves;

        /// <summary>
        /// Set to true by the public ColumnCaption setter and never cleared; after that, formula
        /// edits no longer overwrite the caption.
        /// </summary>
        private string _columnCaption;
        private bool _columnCaptionEditedByUser;

        public string ColumnCaption
        {
            get { return _columnCaption; }
            set
            {
                _columnCaptionEditedByUser = true;
                SetColumnCaption(value);
            }
        }

        /// <summary>
        /// Stores the caption without marking it as user-edited, re-queries the Create column
        /// command, and re-validates the name against FormulaNameLength, passing the table to the
        /// name validator.
        /// </summary>
        private void SetColumnCaption(string value)
        {
            _columnCaption = value;
            CommandCreateColumn.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => ColumnCaption);
            HandleStringValidation(() => ColumnCaption, VerifyCaption().ValidateFormulaName(_tableViewModel, _columnCaption));
        }

        public bool CalculateInsideChannel
        {
            get { return Model.CalculateInsideChannel; }
            set
            {
                Model.CalculateInsideChannel = value;
                RaisePropertyChanged(() => CalculateInsideChannel);
            }
        }

        public string CalculateInsideContent => Model.CalculateInsideContent;

        // Note: The following property is used by html, that's why we are disabling the analysis warning
        // ReSharper disable once MemberCanBeMadeStatic.Global
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool IsCalculateInsideChannelEnabled => Model.IsCalculateInsideChannelEnabled;

        private readonly FormulaViewModel _formulaViewModel;

        /// <summary>
        /// The formula and caption limits are handed to a new validator instance on every check; no
        /// validator is kept.
        /// </summary>
        public static int MaxFormulaLength => 42;

        internal static ValidationFormula VerifyFormula()
        {
            return new ValidationFormula(MaxFormulaLength);
        }

        internal static ValidationFormulaName VerifyCaption()
        {
            return new ValidationFormulaName(FormulaNameLength);
        }

        public string Formula
        {
            get { return _formulaViewModel.Formula; }
            set { _formulaViewModel.Formula = value; }
        }

        /// <summary>
        /// Callback from FormulaViewModel, raised only when the converted model formula really
        /// changed. While the caption has not been edited by the user, it mirrors the view formula:
        /// typing '1', '+', '2' sets the caption to '1', then '1+', then '1+2'. Validation uses the
        /// model form of the formula together with the model's own check.
        /// </summary>
        public void FormulaChanged()
        {
            if (_columnCaptionEditedByUser == false)
            {
                SetColumnCaption(Formula);
            }
            CommandCreateColumn.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => Formula);
            RaisePropertyChanged(() => IsAnyCharInFormula);
            RowSkippingViewModel?.UpdateCanUpdateProperties();
            HandleStringValidation(() => Formula, VerifyFormula().ValidateFormula(Model.Formula, Model.CheckFormulaIsOk()));
        }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        // Note: The following property is used by html, that's why we are disabling the analysis warning
        public bool IsAnyCharInFormula => !string.IsNullOrEmpty(Formula);  

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        // Note: The following property is used by html, that's why we are disabling the analysis warning
        public bool IsVariableActive
        {
            get
            {
                // Compares the formula's last view character with each column alias, so only a
                // one-character alias can match. It reads the backing field, not ColumnViewModels,
                // so it is false until the column list has been built and never builds it.
                string lastCharacter = !string.IsNullOrEmpty(Formula) ? Formula[Formula.Length-1].ToString(CultureInfo.CurrentCulture) : "";
                return _columnViewModels != null && _columnViewModels.Any(column => column.ColumnAlias == lastCharacter);
            }
        }

        public bool UseRowSkipping => Model.UseRowSkipping;

        public string Unit
        {
            get { return Model.Unit; }
            set { Model.Unit = value; }
        }

        private List<ICalculationColViewModel> _columnViewModels;
        /// <summary>
        /// Built once, on first read, through the virtual InitializeColumnViewModels and then
        /// cached; the base class yields an empty list.
        /// </summary>
        public List<ICalculationColViewModel> ColumnViewModels => _columnViewModels ?? (_columnViewModels = InitializeColumnViewModels());

        protected virtual List<ICalculationColViewModel> InitializeColumnViewModels()
        {
            return new List<ICalculationColViewModel>();
        }

        private const int FormulaNameLength = 20;

        private static string GetColumnCaption()
        {
            return "Calculation";
        }

        public int FormulaSelectionStart { get; set; }
        public int FormulaSelectionLength { get; set; }

        /// <summary>
        /// Replaces the current selection with the text and puts the cursor right after it. For
        /// example, Formula '1+2' with start 1, length 1 and '*' gives '1*2' with the cursor at 2;
        /// with no selection the text is inserted at the cursor. On a null formula the text becomes
        /// the whole formula, and the selection values are left as they were.
        /// </summary>
        public void AddCharacter(string character)
        {
            if (Formula == null)
            {
                Formula = character;
                return;
            }

            int start = FormulaSelectionStart;
            int length = FormulaSelectionLength;

            Formula = Formula.Remove(start, length).Insert(start, character);

            SetCursorPosition(start + character.Length);
        }

        /// <summary>
        /// Works as backspace: a selection is deleted and the cursor stays at its start. Otherwise
        /// the character before the cursor is removed; for example, '12+3' with the cursor at 3
        /// becomes '123' with the cursor at 2. Nothing happens with the cursor at 0 or an empty
        /// formula.
        /// </summary>
        private void RemoveLastCharacter()
        {
            if (!string.IsNullOrEmpty(Formula))
            {
                int start = FormulaSelectionStart;
                int length = FormulaSelectionLength;

                if (length > 0)
                {
                    Formula = Formula.Remove(start, length);
                    SetCursorPosition(start);
                }
                else
                {
                    if (start == 0)
                    {
                        return;
                    }
                    Formula = Formula.Remove(start - 1, 1);
                    SetCursorPosition(start - 1);
                }
            }
        }

        /// <summary>
        /// Collapses the selection to a caret at the given position; the length is cleared and
        /// announced before the start moves, each with its own change notification for the bound
        /// view.
        /// </summary>
        private void SetCursorPosition(int cursorPosition)
        {
            FormulaSelectionLength = 0;
            RaisePropertyChanged(() => FormulaSelectionLength);

            FormulaSelectionStart = cursorPosition;
            RaisePropertyChanged(() => FormulaSelectionStart);
        }

        /// <summary>
        /// Any exception from building or adding the column is shown as an error box and the dialog
        /// stays open; the dialog closes only after the table has accepted the column.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CreateColumn()
        {
            try
            {
                object columnToCreate = CreateFormulaColumn();
                _tableViewModel.AddCalculatedColumn(columnToCreate);
                OnRequestClosed();
            }
            catch (Exception exc)
            {
                DialogService.ShowMessageBox(this, exc.Message, DialogButton.Ok, DialogImage.Error);
            }
        }

        /// <summary>
        /// The base returns null; derived classes build the column object that CreateColumn passes
        /// to the table.
        /// </summary>
        protected virtual object CreateFormulaColumn()
        {
            return null;
        }

        /// <summary>
        /// Formula problems get one fixed text whatever the lengths; every other problem is worded
        /// by the name validator using the current caption.
        /// </summary>
        protected override string CreateStringValidationErrorMessageProtected(StringValidationProblemType problemType, int minLength, int maxLength)
        {
            if (problemType == StringValidationProblemType.Formula)
            {
                return "Invalid formula or all data invalid";
            }

            return ValidationFormulaName.CreateFormulaNameValidationErrorMessage(problemType, minLength, maxLength, _columnCaption);
        }

        /// <summary>
        /// A column picked from the column list is inserted like keypad input, at the cursor or
        /// over the selection.
        /// </summary>
        public void ColumnSelected(string character)
        {
            AddCharacter(character);
        }

        /// <summary>
        /// Always true, so Cancel and every keypad and backspace command stay enabled.
        /// </summary>
        public bool CanUpdate()
        {
            return true;
        }
        
        /// <summary>
        /// Re-queried whenever the caption or formula changes, because both paths call
        /// RaiseCanExecuteChanged on CommandCreateColumn.
        /// </summary>
        private bool CanCreateFormula()
        {
            return Model.CheckFormulaIsOk() && CaptionOk();
        }

        private DelegateCommand _cmdCreateColumn;
        /// <summary>
        /// Created on first access and cached, so the same instance is bound and refreshed.
        /// </summary>
        public DelegateCommand CommandCreateColumn => _cmdCreateColumn ?? (_cmdCreateColumn =
                                                          new DelegateCommand(CreateColumn, CanCreateFormula));

        private DelegateCommand _cmdCancel;
        public ICommand CommandCancel =>
            _cmdCancel ?? (_cmdCancel = new DelegateCommand(OnRequestClosed, CanUpdate));

        private DelegateCommand _button0;
        public ICommand Button0Cmd =>
            _button0 ?? (_button0 = new DelegateCommand(() => { AddCharacter("0"); }, CanUpdate));

        private DelegateCommand _button1;
        public ICommand Button1Cmd
            => _button1 ?? (_button1 = 
            new DelegateCommand(() => { AddCharacter("1"); }, CanUpdate));

        private DelegateCommand _button2;
        public ICommand Button2Cmd
            => _button2 ?? (_button2 = 
            new DelegateCommand(() => { AddCharacter("2"); }, CanUpdate));

        private DelegateCommand _button3;
        public ICommand Button3Cmd
            => _button3 ?? (_button3 = 
            new DelegateCommand(() => { AddCharacter("3"); }, CanUpdate));

        private DelegateCommand _button4;
        public ICommand Button4Cmd
            => _button4 ?? (_button4 = 
            new DelegateCommand(() => { AddCharacter("4"); }, CanUpdate));

        private DelegateCommand _button5;
        public ICommand Button5Cmd
            => _button5 ?? (_button5 = 
            new DelegateCommand(() => { AddCharacter("5"); }, CanUpdate));

        private DelegateCommand _button6;
        public ICommand Button6Cmd
            => _button6 ?? (_button6 = 
            new DelegateCommand(() => { AddCharacter("6"); }, CanUpdate));

        private DelegateCommand _button7;
        public ICommand Button7Cmd
            => _button7 ?? (_button7 = 
            new DelegateCommand(() => { AddCharacter("7"); }, CanUpdate));

        private DelegateCommand _button8;
        public ICommand Button8Cmd => _button8 ?? (_button8 = new DelegateCommand(() => { AddCharacter("8"); }, CanUpdate));

        private DelegateCommand _button9;
        public ICommand Button9Cmd => _button9 ?? (_button9 = new DelegateCommand(() => { AddCharacter("9"); }, CanUpdate));

        private DelegateCommand _buttonAdd;
        public ICommand ButtonAddCmd => _buttonAdd ?? (_buttonAdd = new DelegateCommand(() => { AddCharacter("+"); }, CanUpdate));

        private DelegateCommand _buttonSubtract;
        public ICommand ButtonSubtractCmd => _buttonSubtract ?? (_buttonSubtract = new DelegateCommand(() => { AddCharacter("-"); }, CanUpdate));

        private DelegateCommand _buttonMultiply;
        public ICommand ButtonMultiplyCmd => _buttonMultiply ?? (_buttonMultiply = new DelegateCommand(() => { AddCharacter("*"); }, CanUpdate));

        private DelegateCommand _buttonDivide;
        public ICommand ButtonDivideCmd => _buttonDivide ?? (_buttonDivide = new DelegateCommand(() => { AddCharacter("/"); }, CanUpdate));

        private DelegateCommand _buttonDecimal;
        /// <summary>
        /// Inserts the culture's symbol, ',' or '.', which FormulaViewModel maps to '.' in the
        /// model.
        /// </summary>
        public ICommand ButtonDecimalCmd => _buttonDecimal ?? (_buttonDecimal = new DelegateCommand(() => { AddCharacter(DecimalSymbol); }, CanUpdate));

        private DelegateCommand _buttonEquals;
        public ICommand ButtonEqualsCmd => _buttonEquals ?? (_buttonEquals = new DelegateCommand(() => { AddCharacter("="); }, CanUpdate));

        private DelegateCommand _buttonMore;
        public ICommand ButtonMoreCmd => _buttonMore ?? (_buttonMore = new DelegateCommand(() => { AddCharacter(">"); }, CanUpdate));

        private DelegateCommand _buttonLess;
        public ICommand ButtonLessCmd => _buttonLess ?? (_buttonLess = new DelegateCommand(() => { AddCharacter("<"); }, CanUpdate));

        private DelegateCommand _buttonLeftBracket;
        public ICommand ButtonLeftBracketCmd => _buttonLeftBracket ?? (_buttonLeftBracket = new DelegateCommand(() => { AddCharacter("("); }, CanUpdate));

        private DelegateCommand _buttonRightBracket;
        public ICommand ButtonRightBracketCmd => _buttonRightBracket ?? (_buttonRightBracket = new DelegateCommand(() => { AddCharacter(")"); }, CanUpdate));

        private DelegateCommand _buttonRemoveCharCmd;
        public ICommand ButtonRemoveCharCmd => _buttonRemoveCharCmd ?? (_buttonRemoveCharCmd = new DelegateCommand(RemoveLastCharacter, CanUpdate));

        /// <summary>
        /// The caption is trimmed before both checks, so '  abc ' is tested as 'abc'; with no
        /// table, only emptiness is tested.
        /// </summary>
        private bool CaptionOk()
        {
            return !string.IsNullOrEmpty(ColumnCaption.Trim()) &&
                   ((_tableViewModel == null) || (!_tableViewModel.DoColumnCaptionExist(ColumnCaption.Trim())));
        }
    }
}
