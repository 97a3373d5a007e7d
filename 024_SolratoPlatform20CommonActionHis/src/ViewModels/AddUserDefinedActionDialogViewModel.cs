/*
 * Backs a dialog in which the user records a user-defined action by picking an instrument and a
 * chip, entering a required comment and re-entering their Windows password. Save first validates
 * the comment, then authenticates the password through WindowsImpersonation. Only when that check
 * succeeds is the result set to OK and the dialog closed. A failed check replaces the password
 * with a fresh empty SecureString and keeps the dialog open. The two wrapper classes at the end
 * turn instrument version lists and chips into combobox titles, falling back to "N/A" when given
 * null.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Solrato.Platform20.Common.Resources.Components.PasswordView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class AddUserDefinedActionDialogViewModel : DialogViewModelBase, IEnterPasswordViewModel
    {
        private IDialogService _dialogService;
        private InstrumentComboboxSelectionViewModel _selectedInstrument;
        private ChipComboboxSelectionViewModel _selectedChip;
        private string _comment;
        private SecureString _password;

        public List<InstrumentComboboxSelectionViewModel> Instruments { get; set; }
        public List<ChipComboboxSelectionViewModel> Chips { get; set; }

        public InstrumentComboboxSelectionViewModel SelectedInstrument
        {
            get => _selectedInstrument;
            set
            {
                _selectedInstrument = value;
                RaisePropertyChanged(() => SelectedInstrument);
            }
        }

        public ChipComboboxSelectionViewModel SelectedChip
        {
            get => _selectedChip;
            set
            {
                _selectedChip = value;
                RaisePropertyChanged(() => SelectedChip);
            }
        }

        public string Comment
        {
            get => _comment;
            set
            {
                _comment = value;
                RaisePropertyChanged(() => Comment);
                ValidateComment();
            }
        }

        public SecureString Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public DelegateCommand SaveCommand { get; }

        /// <summary>
        /// The base receives the dialog title, and its default command buttons are cleared and
        /// replaced by Save (the default button, gated by CanSave) and Cancel.
        /// </summary>
        public AddUserDefinedActionDialogViewModel(IDialogService dialogService) : base("Add user defined action", false, null)
        {
            _dialogService = dialogService;
#pragma warning disable IDE0017 // Simplify object initialization
            // Starts with an empty SecureString so the password box begins with an empty value
            // rather than null.
            Password = new SecureString();
#pragma warning restore IDE0017 // Simplify object initialization
            Password.Clear();
            SaveCommand = new DelegateCommand(OnSave, CanSave);
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Save", SaveCommand, isCancel: false, isDefault: true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", new DelegateCommand(OnCancel), isCancel: true, isDefault: false));

            // The comment is not validated here, so HasErrors is false and Save starts enabled;
            // the empty-comment check happens when Save is pressed.
            SaveCommand.RaiseCanExecuteChanged();
        }

        private bool CheckPassword()
        {
            BusyMouseCursor.Show();
#pragma warning disable CA1062 // Validate arguments of public methods
            // Returns whether the entered password authenticates the current user, passing the
            // dialog service into the check.
            return WindowsImpersonation.AuthenticateCurrentUser(Password, new NativeFunctionsWrapper(), _dialogService);
#pragma warning restore CA1062 // Validate arguments of public methods
        }

        private void OnCancel()
        {
            Result = DialogResponse.Cancel;
            OnRequestClosed();
        }

        private void OnSave()
        {
            // Validation runs again here because Comment may never have been set, in which case
            // its setter never added the empty-comment error.
            ValidateComment();
#pragma warning disable IDE0037 // Use inferred member name
            // Raising the change makes the view show any error that was just added.
            RaisePropertyChanged(() => Comment);
#pragma warning restore IDE0037 // Use inferred member name
            if (HasErrors)
                return;

            if (CheckPassword()) //show loading mouse cursor during password authentication and validation, otherwise it's too fast to see wait cursor
                Result = DialogResponse.OK;
            else
            {
#pragma warning disable IDE0017 // Simplify object initialization
                // A failed check discards the typed password and returns without closing, so the
                // user can retry.
                Password = new SecureString();
#pragma warning restore IDE0017 // Simplify object initialization
                Password.Clear();
                return;
            }

            OnRequestClosed();
        }

        private bool CanSave()
        {
            // Save is allowed only while no validation errors are recorded.
            return !HasErrors;
        }

        public void ValidateComment()
        {
            // The previous comment error is cleared before rechecking, so the error disappears
            // once non-empty text is entered.
            RemoveError(() => Comment);

            if (string.IsNullOrEmpty(_comment))
                AddError(() => Comment, "Comment cannot be empty");
        }
    }

    public class InstrumentComboboxSelectionViewModel
    {
        private IList<DAL.Entity.Models.Instrument> _instrumentVersions;
        /// <summary>
        /// The last entry in the version list is treated as the instrument itself; a null list
        /// gives null.
        /// </summary>
        public DAL.Entity.Models.Instrument Instrument => _instrumentVersions?.Last();

        /// <summary>
        /// The title joins the distinct short type names of all versions, e.g. "Rig 1 (Solrato A,
        /// B)"; with no list it is "N/A".
        /// </summary>
        public string Title => _instrumentVersions == null
            ? "N/A"
            : $"{Instrument.Name} (Solrato {string.Join(", ", _instrumentVersions.Select(x => x.Type.ToShortDisplayString()).Distinct())})";

        public InstrumentComboboxSelectionViewModel(IList<DAL.Entity.Models.Instrument> instrumentVersions)
        {
            _instrumentVersions = instrumentVersions;
        }
    }

    public class ChipComboboxSelectionViewModel
    {
        private Chip _chip;
        public Chip Chip => _chip;

        /// <summary>
        /// A null chip is shown as "N/A".
        /// </summary>
        public string Title => _chip == null
            ? "N/A"
            : _chip.Name;

        public ChipComboboxSelectionViewModel(Chip chip)
        {
            _chip = chip;
        }
    }
}
