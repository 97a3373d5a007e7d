using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// A wrapper for paginated collections.
    /// Contains a total number of all entities and a list of entities on the current page.
    /// </summary>
    /// <typeparam name="T">Type of entities</typeparam>
    public class PagedList<T>
    {
        /// <summary>
        /// TotalCount
        /// </summary>
        /// <value>TotalCount</value>
        public int TotalCount { get; set; }

        /// <summary>
        /// Entities
        /// </summary>
        /// <value>Entities</value>
        public List<T> Entities { get; private set; }

        /// <summary>
        /// The entities of the current page (the same list as Entities).
        /// </summary>
        public List<T> Items => Entities;

        /// <summary>
        /// The ids of all entities of all pages, in their order.
        /// </summary>
        public IReadOnlyCollection<Guid> TotalItemIds { get; }

        /// <summary>
        /// Initializes a new instance of the PagedList class.
        /// </summary>
        public PagedList()
        {
            // Entities is never null; callers fill it and set TotalCount, which may exceed its
            // count because it counts all pages.
            Entities = new List<T>();
        }

        public PagedList(int totalCount) : this()
        {
            TotalCount = totalCount;
        }

        public PagedList(List<Guid> totalItemIds) : this(totalItemIds.Count)
        {
            TotalItemIds = totalItemIds;
        }
    }
}
