/*
 * Wraps an upload page model as a page view model. It sets the page type to "UPLOAD" and logs
 * entry and exit of construction under a logger named for the runtime type.
 */
using System;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;
using System.ComponentModel.Composition;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for the Upload page.
    /// </summary>
    public class UploadPageViewModel : PageBaseViewModel
    {
        #region Properties
        private ILogger Logger { get; }

        public UploadPage Model
        {
            get
            {
                // Returns null when the base model is not an UploadPage.
                return base.Model as UploadPage;
            }
            set
            {
                base.Model = value;
            }
        }

        #endregion
        /// <summary>
        /// Constructor for the UploadPageViewModel.
        /// </summary>
        /// <param name="model"> The UploadPage model.</param>
        /// <param name="controlSoftware">Interface to control software.</param>
        [ImportingConstructor]
        public UploadPageViewModel(UploadPage model, IControlSoftware controlSoftware)
            :base(model, controlSoftware)
        {
            // The logger is taken for the runtime type, so a subclass logs under its own type.
            Logger = LogManager.Instance.GetLogger(this.GetType());
            Logger.Debug("Entering UploadPageViewModel Constructor");
            Type = "UPLOAD";
            Logger.Debug("Exiting UploadPageViewModel Constructor");
        }
  }
}
