/*
 * Internal contract for a positioning pass: it states whether series are handled or ignored. For a
 * row, it yields well groups in priority order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    internal interface IPositioningPass
    {
        SeriesHandled SeriesHandling { get; }

        /// <summary>
        /// Takes the groupings, the row and the tray timestamps, and yields the well groups in
        /// priority order.
        /// </summary>
        IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup( WellGroupings groupings, PositioningRow row, TrayTimestamps timestamps );
    }
}
