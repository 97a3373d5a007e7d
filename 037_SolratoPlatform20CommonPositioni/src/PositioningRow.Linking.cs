using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Row links and lock hints that the method builder (060) and the Series1 positioner (065) use.
    /// </summary>
    public partial class PositioningRow
    {
        /// <summary>
        /// A locked row holding a copy of the given vials.
        /// </summary>
        public PositioningRow(bool locked, double toleranceMl, PositionRowType positionRowType, IEnumerable<PositioningVial> vials)
            : this(locked, toleranceMl, positionRowType, 0)
        {
            Vials.AddRange(vials);
        }

        /// <summary>
        /// Set for rows locked only for one positioning run, so the lock does not spread through
        /// row links.
        /// </summary>
        public bool TreatAsUnlockedEvenIfLockedWhenLinkingToOtherRows { get; set; }

        /// <summary>
        /// The needle wash row a deposition row belongs to.
        /// </summary>
        public PositioningRow DepositionRow { get; set; }

        public bool HasUsedVials() => Vials.Any(v => v.IsChannelUsed);
    }
}
