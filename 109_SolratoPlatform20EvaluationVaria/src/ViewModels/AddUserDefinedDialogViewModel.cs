/*
 * Backs a dialog for adding a user-defined variable: the user picks one of the offered inject
 * options and types a name, and each change to either one re-runs name validation. Validation
 * records errors through the base class, and the OK command is enabled only while no errors are
 * recorded. OK sets DialogResult to true before raising RequestClosed, while Cancel raises it with
 * DialogResult left false, so the owner reads DialogResult once the event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DisplayStrings;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class AddUserDefinedDialogViewModel : ValidationBase
	{
		private string _variableName = "";
		private UserDefinedVariableInjectOption _variableInject;

		private readonly DelegateCommand _okCommand;

		public static string Title { get; } = "Add user defined variable";

		public event EventHandler RequestClosed;

		public bool DialogResult { get; private set; }

		public string VariableName
		{
			get { return _variableName; }
			set
			{
				_variableName = value;
				ValidateName();
			}
		}

		public UserDefinedVariableInjectOption VariableInject
		{
			get { return _variableInject; }
			set
			{
				_variableInject = value;
				ValidateName();
			}
		}

		public bool IsNumeric { get; set; }

		public List<UserDefinedVariableInjectOption> AvailableInjects { get; private set; }

		public System.Windows.Input.ICommand OkCommand {
			get { return _okCommand; }
		}

		public System.Windows.Input.ICommand CancelCommand {
			get { return new DelegateCommand(RaiseRequestClose); }
		}

		internal AddUserDefinedDialogViewModel(
			List<UserDefinedVariableInjectOption> availableInjects)
		{
			this.AvailableInjects = availableInjects;
			this.DialogResult = false;

			// Must be created before VariableInject is set below, because ValidateName calls
			// RaiseCanExecuteChanged on it.
			_okCommand = new DelegateCommand(CloseOk, () => !this.HasErrors);

			// First throws if availableInjects is empty; the initial empty name records an error,
			// so OK starts disabled.
			this.VariableInject = availableInjects.First(); // Set the property with the validation, so the OK button gets updated
		}

		private void CloseOk()
		{
			this.DialogResult = true;
			RaiseRequestClose();
		}

		private void ValidateName()
		{
			// Checks use the trimmed name while the stored value keeps its spaces; for example, "
			// Foo " is rejected when UsedNames holds "foo", since the comparison ignores case.
			var trimmedName = VariableName?.Trim();

			// Earlier errors are cleared first so that each run reports only the current failures,
			// and several of them can be recorded together.
			RemoveError(() => this.VariableName);

			if (string.IsNullOrEmpty(trimmedName))
				AddError(() => this.VariableName, "The name cannot be empty.");

			if (this.VariableInject.UsedNames.Contains(trimmedName, StringComparer.OrdinalIgnoreCase))
				AddError(() => this.VariableName, 
					"The name must be unique. The following names are used: " + string.Join(", ", this.VariableInject.UsedNames) + ".");

			if (PredefinedVariableNames.Names.Contains(trimmedName, StringComparer.OrdinalIgnoreCase))
				AddError(() => this.VariableName,
					trimmedName + " is a predefined variable name that cannot be used for user defined variable names.");

			RaisePropertyChanged(() => this.VariableName);
			_okCommand.RaiseCanExecuteChanged();
		}

		private void RaiseRequestClose()
		{
			RequestClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
