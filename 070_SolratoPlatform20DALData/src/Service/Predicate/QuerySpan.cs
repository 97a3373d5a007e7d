using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    ///     Method to provide a graph of a query result, and windowing access to it. You can think of this a a movable, sized
    ///     window over the set of data that's returned.
    /// </summary>
    /// <typeparam name="T">Type of result of queryable object to create span over</typeparam>
    public class QuerySpan<T>
    {
        private readonly IQueryable<T> _query;
        private List<T> _active;

        /// <summary>
        ///     Where the span starts
        /// </summary>
        public int SpanStart { get; private set; }

        /// <summary>
        ///     The current windows size
        /// </summary>
        public int SpanSize { get; private set; }

        /// <summary>
        ///     Total number of items that can be found within the query
        /// </summary>
        public int TotalCount { get; }

        /// <summary>
        ///     Creates a queryable span that can be used to page through a larger set of data until all results are exhausted
        /// </summary>
        /// <param name="query">Query to obtain span over</param>
        /// <param name="start">The start index that the span should begin from</param>
        /// <param name="sliceSize">The size of the current window into the queryable object</param>
        public QuerySpan(IQueryable<T> query, int start, int sliceSize)
            : this(query, query.Count(), start, sliceSize)
        {
        }

        /// <summary>
        ///     Creates a queryable span that can be used to page through a larger set of data until all results are exhausted
        /// </summary>
        /// <param name="query">Query to obtain span over</param>
        /// <param name="windowSize">Total number of items that can be found within the query</param>
        /// <param name="start">The start index that the span should begin from</param>
        /// <param name="sliceSize">The size of the current window into the queryable object</param>
        public QuerySpan(IQueryable<T> query, int windowSize, int start, int sliceSize)
        {
            this._query = query ?? throw new ArgumentNullException(nameof(query));
            this.TotalCount = windowSize;
            // TotalCount is set before ChangeSpan because the range check and size clamp depend on
            // it.
            this.ChangeSpan(start, sliceSize);
        }

        /// <summary>
        ///     Indexer to access and materialize a record at a specified location
        ///     IMPORTANT - remember that this is a relative index and always starts at 0, regardless of where the span starts
        /// </summary>
        /// <param name="index">The index of the record to obtain. This is relative to the span</param>
        public T this[int index] => this._active[index];

        /// <summary>
        ///     Change the span to a new start index and size
        /// </summary>
        /// <param name="start">The start index of the span</param>
        /// <param name="size">The requested size of the span</param>
        public void ChangeSpan(int start, int size)
        {
            // An empty query (TotalCount 0) always throws here, even for start 0, so a span cannot
            // be built over no results.
            if (start >= this.TotalCount)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "Start index must be less than total count");
            }

            // Clamps the window to what remains, e.g. TotalCount 25, start 20, size 10 gives
            // SpanSize 5.
            size = Math.Min(size, this.TotalCount - start);

            this.SpanStart = start;
            this.SpanSize = size;
            // Skip/Take materialises only the window; Entity Framework needs the query to be
            // ordered for Skip to translate, and each call re-runs the query.
            this._active = this._query.Skip(start).Take(size).ToList();
        }

        /// <summary>
        ///     Current span of results
        /// </summary>
        public IEnumerable<T> CurrentSpan => this._active;
    }
}
