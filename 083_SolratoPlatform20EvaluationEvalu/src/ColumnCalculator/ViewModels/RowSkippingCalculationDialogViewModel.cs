using System;
using System.Globalization;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    /// <summary>
    /// Inputs for row-offset references in a formula: an absolute row "(n)", a row offset "(O;n)"
    /// and a group offset "(OS;offset;start)". Limits are derived from the curve count reported by
    /// the callback.
    /// </summary>
    public class RowSkippingCalculationDialogViewModel : ValidationBase
    {
        private readonly ICalculationDialogCallback _callback;
        private string _absRowNo;
        private string _rowSkippingOffset;
        private string _groupSkippingOffset;
        private string _groupSkipStart;
        private DelegateCommand _buttonLockedToCmd;
        private DelegateCommand _buttonRowSkippingCmd;
        private DelegateCommand _buttonGroupSkippingCmd;

        private int NoOfCurves
        {
            get { return _callback.NoOfCurves; }
        }

        private bool IsVariableActive
        {
            get { return _callback.IsVariableActive; }
        }

        private void AddCharacter(string c)
        {
            _callback.AddCharacter(c);
        }

        private bool CanUpdate()
        {
            return _callback.CanUpdate();
        }

        public RowSkippingCalculationDialogViewModel(ICalculationDialogCallback callback)
        {
            _callback = callback;
            // The fields start as null, so each "1" differs from the current value and passes the
            // equality guard, raising validation once.
            AbsRowNo = "1";
            GroupSkippingOffset = "1";
            GroupSkippingStart = "1";
            RowSkippingOffset = "1";
        }

        #region Properties

        public bool CanAddAbsRowToFormula
        {
            get
            {
                if (!IsVariableActive)
                {
                    return false;
                }
                // The absolute row must be at least 1 and strictly below NoOfCurves. For example,
                // with 5 curves, 1 to 4 are accepted.
                return int.TryParse(_absRowNo, NumberStyles.Integer, CultureInfo.CurrentCulture, out var val) && val > 0 && val < NoOfCurves;
            }
        }

        public bool CanAddRowSkipToFormula
        {
            get
            {
                if (!IsVariableActive)
                {
                    return false;
                }
                // Offsets may be negative and are bounded symmetrically. With 5 curves, -4 to 4
                // are accepted.
                return int.TryParse(_rowSkippingOffset, NumberStyles.Integer, CultureInfo.CurrentCulture, out var val) && val > -NoOfCurves && val < NoOfCurves;
            }
        }

        public bool CanAddGroupSkipToFormula
        {
            get
            {
                if (!IsVariableActive)
                {
                    return false;
                }
                if (!int.TryParse(_groupSkipStart, NumberStyles.Integer, CultureInfo.CurrentCulture, out var val0))
                {
                    return false;
                }
                if (!int.TryParse(_groupSkippingOffset, NumberStyles.Integer, CultureInfo.CurrentCulture, out var val1))
                {
                    return false;
                }
                // Both parts must parse. The start follows the absolute-row range and the offset
                // follows the row-offset range.
                return val0 > 0 && val0 < NoOfCurves && val1 > -NoOfCurves && val1 < NoOfCurves;
            }
        }

        public string AbsRowNo
        {
            get { return _absRowNo; }
            set
            {
                if (_absRowNo == value)
                {
                    return;
                }
                _absRowNo = value;

                // Validation and the CanAdd flag are refreshed independently, so both must be
                // raised on every change.
                var validation = ValidateInt(_absRowNo, 1);
                
                RaisePropertyChanged(() => AbsRowNo);
                RaisePropertyChanged(() => CanAddAbsRowToFormula);
                HandleIntValidation(() => AbsRowNo, validation);
            }
        }

        public string RowSkippingOffset
        {
            get { return _rowSkippingOffset; }
            set
            {
                if (_rowSkippingOffset == value)
                {
                    return;
                }
                _rowSkippingOffset = value;
                RaisePropertyChanged(() => RowSkippingOffset);
                RaisePropertyChanged(() => CanAddRowSkipToFormula);
                // The lower limit of -NoOfCurves lets negative offsets pass validation.
                HandleIntValidation(() => RowSkippingOffset, ValidateInt(_rowSkippingOffset, -NoOfCurves));
            }
        }

        public string GroupSkippingOffset
        {
            get { return _groupSkippingOffset; }
            set
            {
                if (_groupSkippingOffset == value)
                {
                    return;
                }
                _groupSkippingOffset = value;

                var validation = ValidateInt(_groupSkippingOffset, -NoOfCurves);
                // GroupSkipText keeps its last valid value while the input is invalid. It shows
                // the magnitude only, so -3 and 3 both display "3".
                if (validation.IsValid)
                {
                    GroupSkipText = Math.Abs(validation.Value).ToString(CultureInfo.CurrentCulture);
                    RaisePropertyChanged(() => GroupSkipText);
                }

                RaisePropertyChanged(() => GroupSkippingOffset);
                RaisePropertyChanged(() => CanAddGroupSkipToFormula);
                HandleIntValidation(() => GroupSkippingOffset, validation);
            }
        }

        public string GroupSkipText { get; set; }

        public string GroupSkippingStart
        {
            get { return _groupSkipStart; }
            set
            {
                if (_groupSkipStart == value)
                {
                    return;
                }
                _groupSkipStart = value;

                var validation = ValidateInt(_groupSkipStart, 1);

                RaisePropertyChanged(() => GroupSkippingStart);
                RaisePropertyChanged(() => CanAddGroupSkipToFormula);
                HandleIntValidation(() => GroupSkippingStart, validation);
            }
        }

        private IntValidationResult ValidateInt(string valueToValidate, int lowerLimit)
        {
            // Checks run in order, and a later match overwrites an earlier one. A value that is
            // both too big and too low, which is possible only when lowerLimit exceeds NoOfCurves,
            // reports SizeTooLow.
            var problemType = NumberValidationProblemType.None;
            var isValid = int.TryParse(valueToValidate, NumberStyles.Integer, CultureInfo.CurrentCulture, out var value);

            if (!isValid)
            {
                problemType = NumberValidationProblemType.FormatError;
            }
            if (isValid && value > NoOfCurves)
            {
                problemType = NumberValidationProblemType.SizeTooBig;
            }
            if (isValid && value < lowerLimit)
            {
                problemType = NumberValidationProblemType.SizeTooLow;
            }

            // The returned result carries the parsed value even when invalid. On a format error,
            // that value is the 0 produced by TryParse.
            return new IntValidationResult(problemType == NumberValidationProblemType.None, lowerLimit, NoOfCurves, problemType, value);
        }
        #endregion

        #region  Commands

        private void AddAbsCharacter(string character)
        {
            // Each input is reset to "1" after its reference is inserted, so the next insertion
            // starts from the default.
            AbsRowNo = "1";
            AddCharacter(character);
        }
        private void AddRowSkippingCharacter(string character)
        {
            RowSkippingOffset = "1";
            AddCharacter(character);
        }
        private void AddGroupSkippingCharacter(string character)
        {
            // A group reference uses two inputs, and both are reset.
            GroupSkippingOffset = "1";
            GroupSkippingStart = "1";
            AddCharacter(character);
        }

        public ICommand ButtonLockedToCmd
        {
            get
            {
                return _buttonLockedToCmd ?? (_buttonLockedToCmd = new DelegateCommand(delegate
                {
                    // The raw text is inserted as typed. Command enablement comes only from the
                    // callback's CanUpdate, not from the CanAdd flags.
                    AddAbsCharacter("(" + AbsRowNo + ")");
                }, CanUpdate));
            }
        }
        public ICommand ButtonRowSkippingCmd
        {
            get
            {
                return _buttonRowSkippingCmd ?? (_buttonRowSkippingCmd = new DelegateCommand(delegate
                {
                    AddRowSkippingCharacter("(O;" + RowSkippingOffset + ")");
                }, CanUpdate));
            }
        }
        public ICommand ButtonGroupSkippingCmd
        {
            get
            {
                return _buttonGroupSkippingCmd ?? (_buttonGroupSkippingCmd = new DelegateCommand(delegate
                {
                    AddGroupSkippingCharacter("(OS;" + GroupSkippingOffset + ";" + GroupSkippingStart + ")");
                }, CanUpdate));
            }
        }

        /// <summary>
        /// Call this when the active variable or curve count changes, since the CanAdd flags read
        /// callback state that raises no notifications here.
        /// </summary>
        internal void UpdateCanUpdateProperties()
        {
            RaisePropertyChanged(() => CanAddAbsRowToFormula);
            RaisePropertyChanged(() => CanAddGroupSkipToFormula);
            RaisePropertyChanged(() => CanAddRowSkipToFormula);
        }

        #endregion
    }
}
