/*
 * Decides whether a positioning group type needs a group of its own; only EmptyMix is in the set,
 * so only it returns true.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Positioning
{
    public static class PositioningGroupTypeExtensions
    {
        private static HashSet<PositioningGroupType> UniqueGroupTypes { get; } =
            new HashSet<PositioningGroupType>()
            {
                PositioningGroupType.EmptyMix
            };

        public static bool RequiresUniqueGroup(this PositioningGroupType type) => UniqueGroupTypes.Contains(type);

    }
}
