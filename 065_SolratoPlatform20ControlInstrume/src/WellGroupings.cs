/*
 * Builds a tree of well groupings and flattens it once, in the constructor, into lists of every
 * grouping and group beneath it plus a lookup from each inject position to its group. Clear walks
 * the tree, clearing children before the node's own groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class WellGroupings
    {
        public WellGroupings(
            string name,
            WellGroupingCapabilities capabilities,
            WellGroupingPositioningBehavior positioningBehavior,
            IEnumerable<WellGroupings> children,
            IEnumerable<PositioningWellGroup> groups)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Capabilities = capabilities;
            PositioningBehavior = positioningBehavior;
            // Materialising before the null check snapshots the caller's sequence, so later
            // changes to it don't alter this tree.
            var childrenList = children?.ToList();
            Children = childrenList ?? throw new ArgumentNullException(nameof(children));
            var groupsList = groups?.ToList();
            Groups = groupsList ?? throw new ArgumentNullException(nameof(groups));
      
            // Each child has already flattened itself in its own constructor, so this yields a
            // pre-order list: a root A with children B (holding C) and D gives A, B, C, D.
            AllWellGroupingsRecursively = new[] { this }.Concat(Children.SelectMany(c => c.AllWellGroupingsRecursively)).ToList();
            AllWellGroupsRecursively = Groups.Concat(Children.SelectMany(c => c.AllWellGroupsRecursively)).ToList();
            // ToDictionary throws on a duplicate key, so an inject position may belong to only one
            // group across this whole subtree.
            PositionToGroupMapping = AllWellGroupsRecursively.SelectMany(wellGroup => wellGroup.AllPositions.Select(pos => (pos, wellGroup)))
                .ToDictionary(pair => pair.pos, pair => pair.wellGroup);
        }

        public string Name { get; }

        public WellGroupingCapabilities Capabilities { get; }

        public WellGroupingPositioningBehavior PositioningBehavior { get; }

        public IEnumerable<WellGroupings> Children { get; }

        public IEnumerable<PositioningWellGroup> Groups { get; }

        // This will include all groups in the order in which they are declared in here
        public IEnumerable<PositioningWellGroup> AllWellGroupsRecursively { get; }

        public IEnumerable<WellGroupings> AllWellGroupingsRecursively { get; }

        private Dictionary<InjectPosition, PositioningWellGroup> PositionToGroupMapping { get; }

        public bool TryGetGroup(InjectPosition position, out PositioningWellGroup wellGroup)
        {
            // Only positions under this node are found; for any other position this returns false
            // and the group is left at its default.
            return PositionToGroupMapping.TryGetValue(position, out wellGroup);
        }

        public void Clear()
        {
            foreach (var child in Children)
            {
                child.Clear();
            }

            foreach (var group in Groups)
            {
                group.Clear();
            }
        }
    }
}
