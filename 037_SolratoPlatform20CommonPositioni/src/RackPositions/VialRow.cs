/*
 * Groups vials into a row whose first vial defines the row's position, with queries on whether
 * each vial's channel is used. DefiningVial throws for an empty row, and FirstUsedVial throws when
 * no vial is used.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public readonly struct VialRow
    {
        public VialRow(IEnumerable<Vial> vials) => Vials = vials.ToList();

        public IReadOnlyList<Vial> Vials { get; }

        public Vial DefiningVial => Vials[0];
        public VialPosition DefiningPosition => DefiningVial.Position;
        public bool IsAnyVialUnused => Vials.Any(v => !v.VialContent.IsChannelUsed);
        public bool AreAllVialsUnused => Vials.All(v => !v.VialContent.IsChannelUsed);
        public Vial FirstUsedVial => Vials.First(v => v.VialContent.IsChannelUsed);
    }
}
