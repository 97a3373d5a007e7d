using System;
using System.Windows;
using System.Windows.Input;

using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// The view model side of a dialog; the dialog service shows the window and closes it on
    /// RequestClosed.
    /// </summary>
    public interface IDialogViewModel
    {
        event EventHandler RequestClosed;
        event EventHandler RequestBringToFront;
        /// <summary>
        /// Null until the dialog has closed with a result.
        /// </summary>
        bool?         DialogResult   { get; }
        double        ZoomValue      { get; set; }
        bool          IsButtonPanelVisible    { get; }
        string        Title          { get; }
        ICommand      WindowCloseCommand    { get; }
        bool          ShowInTaskbar  { get; }

        void OnGotFocus();

        // Locking the Dialog Window if  currently binding/unbing. OK for vertical and condensed  dialogs, NOK for modal dialogs
        bool IsContentLocked { get; set; }
    
        // Show  allert if  e longed binding  is  running
        void SetAlert(string message, string toolTip);
        /// <summary>
        /// Clears the alert set by SetAlert.
        /// </summary>
        void RemoveAlert();

        // Bring Window to top when opening it several times
        void OnRequestBringToFront();
    }
}
