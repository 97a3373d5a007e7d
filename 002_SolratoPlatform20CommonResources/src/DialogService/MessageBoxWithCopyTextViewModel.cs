using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// it is possible to copy the text of this message box to the clipboard by pressing ctrl+c.
    /// Furthermore its main button is ok-button.
    /// You can use this message box to display message box referring to Link
    /// </summary>
    public class MessageBoxWithCopyTextViewModel : DialogViewModelBase
    {
        #region properties

        /// <summary>
        /// the text of this message box
        /// </summary>
        public string MessageBoxText { get; set; }

        /// <summary>
        /// The icon of this message box
        /// </summary>
        public DialogImage Icon { get; set; }

        /// <summary>
        /// The message box status
        /// </summary>
        public StatusLevel Status
        {
            // Always Information, whatever Icon is set to; unlike OurOwnMessageBoxViewModel, the
            // status is not derived from the icon.
            get { return StatusLevel.Information; }
        }

        #endregion

        /// <summary>
        /// initializes a new instance of the messageBoxWithCopyTextViewModel class.
        /// </summary>
        /// <param name="messageBoxText">the text of this message box</param>
        /// <param name="icon">The icon of this message box</param>
        public MessageBoxWithCopyTextViewModel(string messageBoxText, DialogImage icon)
            : base("Solrato")
        {
            // The caption passed to the base class is fixed; only the text and the icon vary per
            // instance.
            MessageBoxText = messageBoxText;
            Icon = icon;
        }
    }
}
