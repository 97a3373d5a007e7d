using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Rows of a given vial count, and comparing rows by their contents.
    /// </summary>
    public partial class PositioningRow
    {
        /// <summary>
        /// Compares rows by their first eight vial contents, in order.
        /// </summary>
        public static IEqualityComparer<PositioningRow> ContentComparer { get; } = new PositioningRowVialContentComparer();

        /// <summary>
        /// A row holding numberOfVials empty vials; 0 gives a row whose vials the caller adds.
        /// </summary>
        public PositioningRow(int numberOfVials)
        {
            Vials = Enumerable.Range(0, numberOfVials).Select(x => new EmptyPositioningVial()).Cast<PositioningVial>().ToList();
        }

        /// <summary>
        /// True when every vial whose channel is used holds the same content.
        /// </summary>
        public bool AllUsedVialContentsAreTheSame()
        {
            return Vials.Where(v => v.IsChannelUsed).Distinct().Count() <= 1;
        }
    }
}
