using System.Collections.ObjectModel;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.Interfaces;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for the ChipPage
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChipPageViewModel : PageBaseViewModel
    {
        #region Constructors
        // This constructor is implicitly called by MEF DI from the ToolDriverViewModel constructor
        /// <summary>
        /// Instantiates an instance of this ViewModel.
        /// </summary>
        /// <param name="model">The model used for the ViewModel</param>
        /// <param name="controlSoftware">The <see cref="IControlSoftware"/> instance</param>
        [ImportingConstructor]
        public ChipPageViewModel(ChipPage model, IControlSoftware controlSoftware)
            : base(model, controlSoftware)
        {
            // Set first so the constructor's own log lines have a logger.
            Logger = LogManager.Instance.GetLogger(GetType());
            Logger.Debug("Entering ChipPageViewModel Constructor");

            // _controlSoftware comes from the base constructor; the list is read once, so later
            // changes in the control software are not seen.
            SupportedChipTypes = _controlSoftware.SupportedChipTypes;

            Type = "INSERTCHIP";

            Logger.Debug("Exiting ChipPageViewModel Constructor");
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the logger
        /// </summary>
        private ILogger Logger { get; }

        /// <summary>
        /// Gets the supported Chip Types
        /// </summary>
        [SuppressMessage("Microsoft.Security","CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public ReadOnlyCollection<IChipType> SupportedChipTypes { get; private set; }

        /// <summary>
        /// The cast throws if Model is replaced with a page that is not a ChipPage.
        /// </summary>
        private ChipPage ModelAsChipPage => (ChipPage)Model;

        /// <summary>
        /// Gets or sets the Chip Type
        /// </summary>
        [SuppressMessage("Microsoft.Security","CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public string ChipType
        {
            get { return ModelAsChipPage.ChipType; }

            set 
            {
                // Returning on an equal value avoids a needless change notification and a loop
                // back from two-way bindings.
                if (ModelAsChipPage.ChipType == value)
                {
                    return;
                }

                ModelAsChipPage.ChipType = value;
                RaisePropertyChanged(() => ChipType);
            }
        }

        /// <summary>
        /// Gets or sets the Chip Name
        /// </summary>
        public string ChipName
        {
            get { return ModelAsChipPage.ChipName; }

            set 
            {
                // Same equality guard as ChipType; only a real change reaches the model and the
                // view.
                if (ModelAsChipPage.ChipName == value)
                {
                    return;
                }

                ModelAsChipPage.ChipName = value;
                RaisePropertyChanged(() => ChipName);
            }
        }

        /// <summary>
        /// Gets or sets the Chip Lot Number
        /// </summary>
        public string LotNumber
        {
            get { return ModelAsChipPage.LotNumber; }

            set 
            {
                // Skips the model write and notification when the lot number is unchanged.
                if (ModelAsChipPage.LotNumber == value)
                {
                    return;
                }

                ModelAsChipPage.LotNumber = value;
                RaisePropertyChanged(() => LotNumber);
            }
        }
        #endregion
    }
}
