/*
 * Groups positioning rows into one cycle; the list starts empty and only its contents change.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Positioning
{
    public class PositioningCycle
    {
        public List<PositioningRow> Rows { get; private set; }

        public PositioningCycle()
        {
            Rows = new List<PositioningRow>();
        }
    }
}
