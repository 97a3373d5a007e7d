/*
 * Builds microplate view models for racks. The constructor keeps the drag-drop callback, selection
 * handler and extra operations, and wraps the metadata retriever, needles and state exclusion in a
 * single PlateVialFactory. GetVials and Create both hand vial grouping to that factory. Create
 * also converts the rack definition's texts to PlateText items and adds the standard microplate
 * size and the rack type.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common.Components.Microplate;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.HotelPresentation.Models
{
    /// <summary>
    /// responsible for the creation of microplate view models for the UI
    /// </summary>
    public sealed class PlateViewModelFactory : IPlateViewModelFactory
    {
        /// <summary>
        /// initializes a new factory based on the given parameters
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dragDropCallback"/> is <see langword="null"/>
        /// </exception>
        public PlateViewModelFactory(
            IWellMetadataRetriever metadataRetriever,
            IPlateDragDropCallback dragDropCallback,
            MultiNeedle needles,
            ISelectionHandler<HotelPosition> selectionHandler,
            VialStateExclusion stateExclusion,
            ExtraPlateOperations availableExtraOperations)
        {
            // Only the drag-drop callback is null-checked. The other arguments are stored as
            // given, even when null.
            DragDropCallback = dragDropCallback
                ?? throw new ArgumentNullException(nameof(dragDropCallback));
            SelectionHandler = selectionHandler;
            AvailableExtraOperations = availableExtraOperations;
            // One vial factory serves both GetVials and Create, so both group vials with the same
            // needles and state exclusion.
            VialFactory = new PlateVialFactory(metadataRetriever, needles, stateExclusion);
        }

        private IPlateDragDropCallback DragDropCallback { get; }

        private ISelectionHandler<HotelPosition> SelectionHandler { get; }

        private ExtraPlateOperations AvailableExtraOperations { get; }

        private PlateVialFactory VialFactory { get; }

        public IEnumerable<PlateVialGroup> GetVials(Rack rack, RackPosition position)
        {
            return VialFactory.FromRack(rack, position);
        }

        public GenericPlateViewModel Create(Rack rack, RackPosition rackPosition)
        {
            // Each call builds a new view model and asks the vial factory again. The texts are
            // passed as a deferred LINQ sequence that the view model evaluates.
            return new GenericPlateViewModel(
                VialFactory.FromRack(rack, rackPosition), 
                rack.RackDefinition
                    .RackTexts
                    .Select(PlateText.FromRackText),
                GenericPlateViewModel.StandardMicroplateSize,
                DragDropCallback,
                SelectionHandler,
                rack.RackType,
                AvailableExtraOperations);
        }
    }
}
