using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Defines a grouping between several members.
    /// </summary>
    public sealed class GroupMap<TMember>
    {
        Dictionary<TMember, HashSet<TMember>> Mapping { get; } = new();

        /// <summary>
        /// Registers a new group between all the given members.
        /// </summary>
        public void AddGroup(IEnumerable<TMember> member)
        {
            // Materialised once because the nested loops enumerate the members repeatedly.
            var members = member.ToList();
            
            foreach (var first in members)
            {
                // Every member is paired with every member including itself, so each member's set
                // holds the whole group, itself included.
                foreach (var second in members)
                {
                    Add(first, second);
                }
            }
        }

        /// <summary>
        /// Returns the complete group for the given member or a group with just the given member, if it was not contained in any group.
        /// </summary>
        public IEnumerable<TMember> GetAllGroupedWith(TMember member) =>
            Mapping.TryGetValue(member, out var group) ? group : new[] { member };

        /// <summary>
        /// Removes the given member from all groups and the map itself.
        /// </summary>
        public void Remove(TMember member)
        {
            // Copied first because removing from the member's own set would change the collection
            // being enumerated; the member's own key is then removed as well.
            foreach (var entry in GetAllGroupedWith(member).ToList())
            {
                Remove(entry, member);
            }

            Mapping.Remove(member);
        }

        void Add(TMember key, TMember groupMember)
        {
            if (!Mapping.TryGetValue(key, out var collection))
            {
                collection = new HashSet<TMember>();
                Mapping.Add(key, collection);
            }

            collection.Add(groupMember);
        }

        void Remove(TMember key, TMember removal)
        {
            if (!Mapping.TryGetValue(key, out var collection))
            {
                return;
            }
            
            collection.Remove(removal);

            // Empty sets are dropped so GetAllGroupedWith falls back to a single-member group
            // rather than an empty one.
            if (collection.Count <= 0)
            {
                Mapping.Remove(key);
            }
        }
    }
}
