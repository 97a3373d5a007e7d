using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// Represents data about a the vial or vials that are being dragged from the plate, e.g. which vial the user started dragging
    /// from, and the position of the vials that are being dragged
    /// </summary>
    public sealed class PlateDragData
    {
        /// <summary>
        /// Creates drag data
        /// </summary>
        /// <param name="vials">The vial positions being dragged</param>
        /// <param name="dragStartPosition">The vial that the user actually started dragging from. This must be a member of the above parameter</param>
        public PlateDragData(IEnumerable<HotelPositionRow> vials, HotelPositionRow dragStartPosition)
        {
            // The sequence is copied into a list once, so a lazy query is enumerated only here and
            // later reads see a fixed set. A null sequence throws, but a null start position is
            // accepted.
            var realizedVials = vials?.ToList() ?? throw new ArgumentNullException(nameof(vials));
            Vials = realizedVials;
            DragStartPosition = dragStartPosition;
            // Zero or one rows both count as a single-position drag, so an empty drag is treated
            // the same as a one-row drag.
            IsSinglePositionDrag = Vials.Count() <= 1;
        }

        /// <summary>
        /// Gets the vial positions that are being dragged
        /// </summary>
        public IEnumerable<HotelPositionRow> Vials { get; }

        /// <summary>
        /// Gets the vial position that the user actually started dragging from
        /// </summary>
        public HotelPositionRow DragStartPosition { get; }

        /// <summary>
        /// Gets a value indicating whether or not the drag involved only one vial
        /// </summary>
        public bool IsSinglePositionDrag { get; }
    }
}
