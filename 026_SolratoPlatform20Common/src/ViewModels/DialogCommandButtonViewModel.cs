/*
 * Describes one button shown on a dialog: its label, whether it is the cancel or default button,
 * and either a command to run or a DialogResponse to report. Each constructor fills only one of
 * Command or DialogResponse and leaves the other at its default, but both stay settable
 * afterwards.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.ViewModels
{
    /// <summary>
    /// This is the View Model that is used to display the button on dailogs
    /// </summary>
    public class DialogCommandButtonViewModel : PropertyChangedNotifier
    {
        #region Constructors

        public DialogCommandButtonViewModel(string displayName, ICommand command, bool isCancel = false, bool isDefault = false)
        {
            DisplayName = displayName;
            Command = command;
            IsCancel = isCancel;
            IsDefault = isDefault;
        }

        /// <summary>
        /// Used for buttons that report a response rather than run a command; Command stays null
        /// unless it is set later.
        /// </summary>
        public DialogCommandButtonViewModel(string displayName, DialogResponse dialogResponse, bool isCancel = false, bool isDefault = false)
        {
            DisplayName = displayName;
            DialogResponse = dialogResponse;
            IsCancel = isCancel;
            IsDefault = isDefault;
        }
        #endregion

        public string DisplayName { get; private set; }
        public ICommand Command { get; set; }
        public bool IsCancel { get; private set; }
        public bool IsDefault { get; private set; }
        public DialogResponse DialogResponse { get; set; }
    }
}
