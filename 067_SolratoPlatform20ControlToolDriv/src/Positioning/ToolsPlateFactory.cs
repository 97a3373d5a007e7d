/*
 * Builds plate view models for tool racks. Vials come from a single PlateVialFactory that includes
 * vials in all states and uses the given metadata retriever and needle. GetVials and Create share
 * that factory, so both see the same vial groups. Every view model gets the same drag-drop
 * callback.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.ToolDriver.Properties;
using Solrato.Platform20.Common.Selection;
using System;
using System.Collections.Generic;
using System.Linq;


namespace  Solrato.Platform20.Control.ToolDriver.Positioning
{
    public sealed class ToolsPlateFactory : IPlateViewModelFactory
    {
        public ToolsPlateFactory(IPlateDragDropCallback dragDropCallback, IWellMetadataRetriever metadataRetriever, MultiNeedle needle)
        {
            DragDropCallback = dragDropCallback ?? throw new ArgumentNullException(nameof(dragDropCallback));
            Factory = new PlateVialFactory(metadataRetriever, needle, VialStateExclusion.IncludeAllStates);
        }

        private IPlateDragDropCallback DragDropCallback { get; }
        private PlateVialFactory Factory { get; }

        public IEnumerable<PlateVialGroup> GetVials(Rack rack, RackPosition position)
        {
            return Factory.FromRack(rack, position);
        }

        public GenericPlateViewModel Create(Rack rack, RackPosition rackPosition)
        {
            // Each view model gets its own new selection handler, the rack's texts as plate
            // labels, the standard microplate size and no extra plate operations.
            return new GenericPlateViewModel(
                Factory.FromRack(rack, rackPosition),
                rack.RackDefinition.RackTexts.Select(PlateText.FromRackText),
                GenericPlateViewModel.StandardMicroplateSize,
                DragDropCallback,
                new SelectionHandler<HotelPosition>(),
                rack.RackType,
                ExtraPlateOperations.None
            );
        }
    }
}
