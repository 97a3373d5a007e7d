using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Group lookup, group order and excluded positions of the settings, as the method builder
    /// (060) and the plate views use them.
    /// </summary>
    public static class PositioningSettingsGroups
    {
        public static bool HasGroup(this PositioningSettings settings, string name) => settings.FindGroup(name) != null;

        /// <summary>
        /// Reuses the group with this name, or appends a new one.
        /// </summary>
        public static PositioningGroup GetOrCreateGroup(this PositioningSettings settings, string name, bool poolingAllowed, PositioningDirection direction, PositioningGroupType groupType)
        {
            return settings.FindGroup(name) ?? settings.CreateGroup(name, poolingAllowed, direction, groupType);
        }

        /// <summary>
        /// Appends a new group named prefix plus the lowest number (from 0) no group has yet.
        /// </summary>
        public static PositioningGroup CreateNewGroupWithPrefix(this PositioningSettings settings, string prefix, bool poolingAllowed, PositioningDirection direction, PositioningGroupType groupType)
        {
            var number = 0;
            while (settings.HasGroup(prefix + number.ToString(CultureInfo.InvariantCulture)))
            {
                number++;
            }

            return settings.CreateGroup(prefix + number.ToString(CultureInfo.InvariantCulture), poolingAllowed, direction, groupType);
        }

        /// <summary>
        /// Moves group to the place of target, so it ranks just before it.
        /// </summary>
        public static void MoveGroupUpAbove(this PositioningSettings settings, PositioningGroup group, PositioningGroup target)
        {
            if (group == target) return;
            settings.Groups.Remove(group);
            settings.Groups.Insert(settings.Groups.IndexOf(target), group);
        }

        /// <summary>
        /// Moves group to just after target, so it ranks just after it.
        /// </summary>
        public static void MoveGroupDownBelow(this PositioningSettings settings, PositioningGroup group, PositioningGroup target)
        {
            if (group == target) return;
            settings.Groups.Remove(group);
            settings.Groups.Insert(settings.Groups.IndexOf(target) + 1, group);
        }

        public static bool IsPositionExcluded(this PositioningSettings settings, HotelPosition position) => settings.ExcludedPositions.Contains(position);

        public static void ExcludePositions(this PositioningSettings settings, IEnumerable<HotelPosition> positions)
        {
            settings.ExcludedPositions.AddRange(positions.Where(p => !settings.ExcludedPositions.Contains(p)).ToList());
        }

        public static void IncludePositions(this PositioningSettings settings, IEnumerable<HotelPosition> positions)
        {
            var included = positions.ToList();
            settings.ExcludedPositions.RemoveAll(included.Contains);
        }
    }
}
