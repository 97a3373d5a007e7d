using System;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// A message box that can duplicate (nearly) all features of the native .net message box and give you the
    /// advantages of hooking into an mvvm-architecture.
    /// </summary>
    public class OurOwnMessageBoxViewModel : DialogViewModelBase
    {
        #region properties

        /// <summary>
        /// The message box text
        /// </summary>
        public string MessageBoxText { get; set; }

        /// <summary>
        /// The icon of the message box
        /// </summary>
        public DialogImage Icon { get; set; }

        /// <summary>
        /// The message box status
        /// </summary>
        public StatusLevel Status { get; set; }

        #endregion

        /// <summary>
        /// initializes a new instance of the OurOwnMessageBoxViewModel class.
        /// </summary>
        /// <param name="messageBoxText">the displayed message box text</param>
        /// <param name="button">the enum for setting the buttons. If you have specific needs on the buttons use another ctor</param>
        /// <param name="icon">the message box icon</param>
        public OurOwnMessageBoxViewModel(string messageBoxText, DialogButton button, DialogImage icon)
            : base("Solrato")
        {
            MessageBoxText = messageBoxText;
            Icon = icon;
            // Status follows the icon, for example Notification gives Warning, and an undefined
            // icon value throws before any buttons are built.
            SetStatus(icon);
            SetButtons(button);
        }

        /// <summary>
        /// initializes a new instance of the OurOwnMessageBoxViewModel class.
        /// </summary>
        /// <param name="messageBoxText">the displayed message box text</param>
        /// <param name="buttonViewModels">the buttons of this message box beside the x-close-button.
        /// The DialogResponses must relate with the DialogResponse enum (Cancel, No, Ok, Yes)</param>
        /// <param name="icon">the message box icon</param>
        public OurOwnMessageBoxViewModel(string messageBoxText, DialogCommandButtonViewModel[] buttonViewModels, DialogImage icon)
            : base("Solrato")
        {
            MessageBoxText = messageBoxText;
            Icon = icon;
            SetStatus(icon);

            // Whatever buttons the base class holds are dropped, so only the supplied buttons are
            // shown.
            CommandButtonViewModels.Clear();
            // A null array throws here, after the text, icon and status have already been set.
            foreach (var buttonViewModel in buttonViewModels)
            {
                // Any command already on the button is replaced, so every button closes the dialog
                // with its own DialogResponse as the result.
                buttonViewModel.Command = new DelegateCommand(() =>
                                                                  {
                                                                      PerformButtonAction(buttonViewModel.DialogResponse);
                                                                  });
                CommandButtonViewModels.Add(buttonViewModel);
            }
        }

        private void SetStatus(DialogImage icon)
        {
            // Question and None map to Information, and only Error maps to Error.
            switch (icon)
            {
                case DialogImage.Error:
                    Status = StatusLevel.Error;
                    break;
                case DialogImage.Information:
                    Status = StatusLevel.Information;
                    break;
                case DialogImage.None:
                    Status = StatusLevel.Information;
                    break;
                case DialogImage.Question:
                    Status = StatusLevel.Information;
                    break;
                case DialogImage.Notification:
                    Status = StatusLevel.Warning;
                    break;
                default:
                    // An undefined enum value throws here instead of leaving the default status.
                    throw new ArgumentOutOfRangeException("icon");
            }
        }

        private void SetButtons(DialogButton button)
        {
            // Clear first so that the buttons appear in the order the cases add them, for example
            // Yes before No.
            CommandButtonViewModels.Clear();
            switch (button)
            {
                case DialogButton.Ok:
                    // The last two flags are true,false for No and Cancel and false,true for OK
                    // and Yes, so the negative answers are kept apart from the affirmative ones in
                    // both combined layouts.
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_OK", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Ok);
                    }), false, true));

                    break;
                case DialogButton.Yes:
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Yes", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Yes);
                    }), false, true));

                    break;
                case DialogButton.No:
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_No", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.No);
                    }), true, false));
                    break;
                case DialogButton.YesNo:
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Yes", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Yes);
                    }), false, true));

                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_No", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.No);
                    }), true, false));
                    break;
                case DialogButton.Cancel:
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Cancel", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Cancel);
                    }), true, false));
                    break;
                case DialogButton.OkCancel:
                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_OK", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Ok);
                    }), false, true));

                    CommandButtonViewModels.Add(new DialogCommandButtonViewModel("_Cancel", new DelegateCommand(() =>
                    {
                        PerformButtonAction(DialogResponse.Cancel);
                    }), true, false));
                    break;
                default:
                    // An undefined enum value throws here, after the buttons have already been
                    // cleared.
                    throw new ArgumentOutOfRangeException("button");
            }
        }

        /// <summary>
        /// Sets the dialog result to the given response and closes the message box.
        /// </summary>
        /// <param name="response">the response of the clicked button</param>
        public void PerformButtonAction(DialogResponse response)
        {
            // The result must be set before closing, so that listeners of the close request read
            // the chosen response.
            Result = response;
            OnRequestClosed();
        }
    }
}
