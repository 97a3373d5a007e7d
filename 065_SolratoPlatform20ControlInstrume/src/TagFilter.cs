/*
 * Filters and orders trees of well groupings by tag name. A name passes when it is in the allowed
 * set, which is case-insensitive and always includes "tray", and, for FilterAndPrioritize, when
 * the grouping's capabilities contain every required flag. A tag's priority is its index in the
 * priority list, and unknown tags rank last with int.MaxValue. FilterAndPrioritize walks the tree
 * first and then flattens each accepted grouping's well groups into a single ordered list.
 */
using Solrato.Platform20.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class TagFilter
    {
        /// <summary>
        /// Direction used for groupings that are not filtered or prioritized.
        /// </summary>
        public static PositioningDirection DefaultDirection { get; } = new PositioningDirection(Direction.Ascending, Direction.Ascending);

        /// <summary>
        /// With a single list, every prioritized tag is also allowed.
        /// </summary>
        public TagFilter(IEnumerable<string> priority, WellGroupingCapabilities requiredCaps)
            : this(priority, priority, requiredCaps)
        { }

        public TagFilter(IEnumerable<string> allowed, IEnumerable<string> priority, WellGroupingCapabilities requiredCaps)
        {
            Allowed = new HashSet<string>(allowed, StringComparer.OrdinalIgnoreCase);
            Allowed.Add("tray");
            // Maps each tag to its index, for example ["A", "B"] gives A:0, B:1; duplicate tags,
            // compared without case, make ToDictionary throw.
            Priorities = priority.Select((e, i) => (e, i)).ToDictionary(e => e.e, e => e.i, StringComparer.OrdinalIgnoreCase);
            this.Required = requiredCaps;
        }

        private HashSet<string> Allowed { get; }

        private Dictionary<string, int> Priorities { get; }

        public WellGroupingCapabilities Required { get; }

        public bool IsAllowed(string tag)
        {
            return this.Allowed.Contains(tag);
        }

        public int GetPriority(string tag)
        {
            return this.Priorities.TryGetValue(tag, out int v) ? v : int.MaxValue;
        }


        /// <summary>
        /// Applies no spatial reordering to groupings that are not filtered.
        /// </summary>
        public IEnumerable<PositioningWellGroup> FilterAndPrioritize(WellGroupings groupings, PositioningRowGroup group, Func<IEnumerable<PositioningWellGroup>, IEnumerable<PositioningWellGroup>> wellGroupFilter)
        {
            return FilterAndPrioritize(groupings, group, wellGroupFilter, groups => groups);
        }

        /// <summary>
        /// Groupings with filtering take the row group's direction and wellGroupFilter, while the
        /// others take the default ascending direction and the spatial filter. The result is
        /// materialized with ToList.
        /// </summary>
        public IEnumerable<PositioningWellGroup> FilterAndPrioritize(WellGroupings groupings, PositioningRowGroup group, Func<IEnumerable<PositioningWellGroup>, IEnumerable<PositioningWellGroup>> wellGroupFilter, Func<IEnumerable<PositioningWellGroup>, IEnumerable<PositioningWellGroup>> spacialPrioritizationFilter)
        {
            IEnumerable<WellGroupings> filteredGroupings = this.FilterAndPrioritize(groupings);
            return filteredGroupings.Select(g =>
            {
                if (g.PositioningBehavior != WellGroupingPositioningBehavior.NoFilteringNorPrioritizationIsDone)
                {
                    return wellGroupFilter(group.PositioningDirection.GetWellsInDirection(g.Groups));
                }

                return spacialPrioritizationFilter(DefaultDirection.GetWellsInDirection(g.Groups));
            }).SelectMany(wells => wells).ToList();
        }

        /// <summary>
        /// A rejected grouping yields nothing and its children are not visited. An accepted one
        /// comes first, if it has groups, followed by its accepted descendants sorted by their own
        /// name priority; OrderBy is stable, so equal priorities keep tree order.
        /// </summary>
        public IEnumerable<WellGroupings> FilterAndPrioritize(WellGroupings groupings)
        {
            List<WellGroupings> filtered = new List<WellGroupings>();
            if (!this.IsAllowed(groupings.Name) || !groupings.Capabilities.HasFlag(this.Required))
            {
                return filtered;
            }

            if (groupings.Groups.Any()) // Only add groupings that contain groups
            {
                filtered.Add(groupings);
            }

            filtered.AddRange(groupings.Children
                        .Where(c => this.IsAllowed(c.Name) && c.Capabilities.HasFlag(this.Required))
                        .SelectMany(this.FilterAndPrioritize)
                        .OrderBy(c => this.GetPriority(c.Name)));

            return filtered;
        }

        public IEnumerable<WellGroupings> FilterGroupings(WellGroupings grouping)
        {
            List<WellGroupings> accepted = new List<WellGroupings>();
            this.InternalGroupingFilterer(grouping, accepted);
            return accepted;
        }

        /// <summary>
        /// Depth-first with the parent before its children, stopping at any disallowed name. Unlike
        /// FilterAndPrioritize it ignores capabilities and keeps groupings without groups.
        /// </summary>
        private void InternalGroupingFilterer(WellGroupings grouping, List<WellGroupings> accepted)
        {
            if (!this.IsAllowed(grouping.Name))
            {
                return;
            }

            accepted.Add(grouping);
            foreach (WellGroupings child in grouping.Children)
            {
                this.InternalGroupingFilterer(child, accepted);
            }
        }

        public IEnumerable<string> Filter(IEnumerable<string> tags)
        {
            // Matching uses the allowed set's case-insensitive comparer.
            return tags.Where(this.Allowed.Contains);
        }

        public IEnumerable<WellGroupings> Filter(IEnumerable<WellGroupings> tags)
        {
            return tags.Where(tag => this.Allowed.Contains(tag.Name));
        }

        public IEnumerable<string> Prioritize(IEnumerable<string> tags)
        {
            // Uses the same ranking as GetPriority, with unknown tags last.
            return tags.OrderBy(tag => this.Priorities.TryGetValue(tag, out int val) ? val : int.MaxValue);
        }

        public IEnumerable<WellGroupings> Prioritize(IEnumerable<WellGroupings> tags)
        {
            return tags.OrderBy(tag => this.Priorities.TryGetValue(tag.Name, out int val) ? val : int.MaxValue);
        }
    }
}
