namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;

    /// <summary>
    /// Contains positioned rows and their position. The position is an allocated position which will
    /// not change during the run. To find out if a row was booked on a specific cycle data check the
    /// property <see cref="PositioningRow.IsBookedForMeasure" />.
    /// For visual representation whether there is an actual replicate position used, see <see cref="ReplicateGroup.HasUsedReplicates" />.
    /// </summary>
    public sealed class PositionedRows
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionedRows"/> class.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="rows">The rows to position.</param>
        /// <param name="volume">The volume of the positioned liquid.</param>
        public PositionedRows(InjectPosition position, IEnumerable<PositioningRow> rows, int volume)
        {
            this.Position = position ?? throw new ArgumentNullException(nameof(position));
            // The rows are copied into a list, so later changes to the caller's sequence do not
            // alter what is kept here.
            List<PositioningRow> rowList = rows?.ToList();
            this.Rows = rowList ?? throw new ArgumentNullException(nameof(rows));
            // The volume is not range checked; zero or negative values are kept as given.
            this.Volume = volume;
        }

        /// <summary>
        /// Gets the <see cref="InjectPosition" />.
        /// </summary>
        public InjectPosition Position { get; }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <seealso cref="PositioningRow"/>
        public IEnumerable<PositioningRow> Rows { get; }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        public int Volume { get; }
    }
}
