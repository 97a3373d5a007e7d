/*
 * Supplies a plate view model with no vials, no labels, no drag and drop and no selection, so the
 * rack shows only an empty plate of standard size. One shared instance serves every caller.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public sealed class EmptyPlateViewModelFactory : IPlateViewModelFactory
    {
        /// <summary>
        /// The private constructor makes this the only instance, and because the factory holds no
        /// state every caller gets the same behaviour.
        /// </summary>
        public static EmptyPlateViewModelFactory Instance { get; } = new EmptyPlateViewModelFactory();

        private EmptyPlateViewModelFactory()
        {
            
        }

        /// <inheritdoc />
        public IEnumerable<PlateVialGroup> GetVials(
            Rack rack,
            RackPosition position)
        {
            // Both arguments are ignored and the result is always empty.
            return Enumerable.Empty<PlateVialGroup>();
        }

        /// <inheritdoc />
        public GenericPlateViewModel Create(
            Rack rack,
            RackPosition rackPosition)
        {
            // Only the rack type is taken from the input, so rack must not be null, while
            // rackPosition is never read.
            return new GenericPlateViewModel(
                Enumerable.Empty<PlateVialGroup>(),
                Enumerable.Empty<PlateText>(),
                GenericPlateViewModel.StandardMicroplateSize,
                NoDragDropCallback.Instance,
                NullSelectionHandler<HotelPosition>.Instance,
                rack.RackType,
                ExtraPlateOperations.None);
        }
    }
}
