using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common.Components.Microplate;
using System.Windows;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    /// <summary>
    /// Provides operations for managing the tray selection state within a tray editor view model.
    /// </summary>
    public interface IHotelEditorViewModel
    {
        /// <summary>
        /// Collapse all of the tray views in the view model except the last one.
        /// </summary>
        /// <param name="openedTray">The tray being opened.</param>
        void CollapseAllTraysExceptLast(TrayEditorViewModel openedTray);

        /// <summary>
        /// Clear all of the errors added to the tray editor locally (i.e. the ones not in the hotel or assay step)
        /// </summary>
        void ClearAllLocalValidationErrors();

        /// <summary>
        /// Find all of the duplicate names in all of the trays and adds validation errors
        /// to each vial that has the duplicate name.
        /// </summary>
        /// <param name="clearLocalErrors">
        /// Whether the already existing errors should all be removed before checking for duplicates.
        /// </param>
        void CheckForDuplicateNames(bool clearLocalErrors);

        /// <summary>
        /// Cause every vial name in all trays to be checked for validation errors
        /// (per the embedded validation rules), even if those names have not been
        /// changed by the user.
        /// </summary>
        void ValidateAllNames();

        /// <summary>
        /// Object that can be used to select hotel sample vial positions in a panel displaying the entire hotel.
        /// </summary>
        ISelectionHandler<Solrato.Platform20.Common.Positioning.Positions.HotelPosition> PositionSelectionHandler { get; }
    }
}
