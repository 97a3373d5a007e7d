/*
 * Builds tray editor view models for a run's local copy of the hotel trays and keeps the latest
 * one up to date with positioning changes. Each GetTrayViewModel call creates a new editor for one
 * tray and makes it the one that gets PositioningUpdated calls; earlier editors stop getting them.
 * As the editors' IHotelEditorViewModel it does nothing for collapse, naming and validation
 * requests and gives no position selection handler. The subscription to the positioning handler is
 * made in the constructor and removed on Dispose.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class HotelTraysViewModel : ValidationBase, IHotelEditorViewModel
    {
        private readonly Method _method;
        private readonly List<PositioningTray> _localTrays;
        private readonly IPlateViewModelFactory _plateFactory;
        private readonly InstrumentHotelTrayCapabilities _trayCapabilities;
        private readonly IEnumerable<RackDefinition> _availableRackDefinitions;
        private IPositioningHandler _positioningHandler;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The only editor that gets positioning updates; null until the first GetTrayViewModel
        /// call.
        /// </summary>
        private TrayEditorViewModel _selectedTrayEditorViewModel;

        public HotelTraysViewModel(
            Method method,
            List<PositioningTray> localTrays,
            IEnumerable<RackDefinition> availableRackDefinitions,
            IPositioningHandler positioningHandler,
            IDialogService dialogService,
            IPlateViewModelFactory plateFactory,
            InstrumentHotelTrayCapabilities trayCapabilities)
        {
            _method = method;
            _localTrays = localTrays;
            _availableRackDefinitions = availableRackDefinitions;
            _positioningHandler = positioningHandler;
            _dialogService = dialogService;
            _plateFactory = plateFactory;
            _trayCapabilities = trayCapabilities;

            // Subscribed here and removed in Dispose, so the handler holds a reference to this
            // object until it is disposed.
            _positioningHandler.PositioningUpdated += PositioningUpdated;
        }

        private void PositioningUpdated(object sender, EventArgs e)
        {
            // The null check covers updates that arrive before any editor has been created.
            _selectedTrayEditorViewModel?.PositioningUpdated();
        }

        /// <summary>
        /// The index is 0-based into the local trays, and one outside the list's range throws from
        /// the List indexer; each call builds a new editor and passes this object as its hotel
        /// editor.
        /// </summary>
        public TrayEditorViewModel GetTrayViewModel(int trayIndex)
        {
            _selectedTrayEditorViewModel = new TrayEditorViewModel(
                _method,
                _localTrays[trayIndex],
                _plateFactory,
                trayIndex,
                _trayCapabilities,
                _availableRackDefinitions,
                _positioningHandler,
                _dialogService,
                this,
                false,
                false);

            return _selectedTrayEditorViewModel;
        }

        #region IHotelEditorViewModel implementation

        // Local hotel changes are always valid local changes as they do not affect the overall hotel.

        public void CollapseAllTraysExceptLast(TrayEditorViewModel openedTray)
        {
        }

        public void ClearAllLocalValidationErrors()
        {
        }

        public void CheckForDuplicateNames(bool clearLocalErrors)
        {
        }

        public void ValidateAllNames()
        {
        }

        /// <summary>
        /// Null means the editors get no shared selection handler from here.
        /// </summary>
        public ISelectionHandler<HotelPosition> PositionSelectionHandler => null;
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Clearing the field after unsubscribing makes a second Dispose skip the unsubscribe.
            if (_positioningHandler != null)
            {
                _positioningHandler.PositioningUpdated -= PositioningUpdated;
                _positioningHandler = null;
            }
            base.Dispose(disposing);
        }
    }
}
