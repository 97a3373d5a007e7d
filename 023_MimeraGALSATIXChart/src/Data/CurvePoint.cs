namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Internal curve point collection.
    /// Points are kept in a list of lists of limited size instead of one large list.
    /// </summary>
    internal class CurvePoint : ICurvePoint
    {
        /// <summary>
        /// Maximum size of each inner list.
        /// Capping avoids the doubling growth of a single large list;
        /// when the current list is full a new list is added to the list of lists instead.
        /// </summary>
        private readonly int collectionMaxSize;

        /// <summary>
        /// The _points
        /// </summary>
        public IList<IList<Point>> Points;

        /// <summary>
        /// The _count
        /// </summary>
        private int count;

        /// <summary>
        /// The _current list
        /// </summary>
        private IList<Point> currentList;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurvePoint"/> class.
        /// </summary>
        public CurvePoint()
        {
            // Each inner list holds at most this many points, so with 12000 points the chunks hold
            // 5000, 5000 and 2000.
            this.collectionMaxSize = 5000;
            this.Points = new List<IList<Point>>();
            this.currentList = new List<Point>();

            //// add the list into list<list>
            this.Points.Add(this.currentList);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return this.count;
            }
        }

        /// <summary>
        /// Adds a new point to the list.
        /// If the current list is full a new list is added to the list of lists.
        /// </summary>
        public void Add(Point point)
        {
            // A new chunk is started only when the current one is full, so only the last chunk can
            // be partly filled right after adds.
            if (this.currentList.Count >= this.collectionMaxSize)
            {
                this.currentList = new List<Point>();
                this.Points.Add(this.currentList);
            }

            this.currentList.Add(point);
            this.count++;
        }

        /// <summary>
        /// Same chunking rule as Add, applied per point; an empty input changes nothing and a null
        /// input throws when enumerated.
        /// </summary>
        public void AddRange(IList<Point> points)
        {
            foreach (var point in points)
            {
                if (this.currentList.Count >= this.collectionMaxSize)
                {
                    this.currentList = new List<Point>();
                    this.Points.Add(this.currentList);
                }

                this.currentList.Add(point);
                this.count++;
            }
        }

        /// <summary>
        /// Only the first equal point is removed; the chunk it was in shrinks and later chunks are
        /// not shifted, so chunks may fall below the cap.
        /// </summary>
        public bool Remove(Point point)
        {
            var retVal = false;

            for (var i = 0; i < this.Points.Count; i++)
            {
                var curList = this.Points[i];
                for (var j = 0; j < curList.Count; j++)
                {
                    // Point equality compares both coordinates exactly, so a point differing by
                    // any rounding is not found.
                    if (curList[j] == point)
                    {
                        retVal = curList.Remove(point);
                        this.count--;
                        break;
                    }
                }

                if (retVal)
                {
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Removes the point at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(int index)
        {
            // The index is global across chunks: each chunk that is too short subtracts its
            // length, so index 5003 with chunks of 5000 and 100 lands on position 3 of the second
            // chunk.
            foreach (var list in this.Points)
            {
                if (index < list.Count)
                {
                    list.RemoveAt(index);
                    this.count--;
                    // An index past the total count falls through the loop and nothing is removed
                    // and no error is raised.
                    return;
                }

                index -= list.Count;
            }
        }

        /// <summary>
        /// Gets the single point from the total collection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Point.</returns>
        public Point GetPoint(int index)
        {
            // Same global-to-chunk index walk as RemoveAt; chunks of uneven length after removals
            // are still handled because each chunk's own Count is used.
            foreach (var list in this.Points)
            {
                if (index < list.Count)
                {
                    return list[index];
                }

                index -= list.Count;
            }

            // Reached for a negative index only if no chunk is entered, or when the index is at or
            // beyond the total count.
            throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>
        /// gets the index of a given point in the collection.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>Index of Point.</returns>
        public int IndexOf(Point point)
        {
            // The returned index counts across all chunks in order, matching the indexing used by
            // GetPoint.
            var total = 0;
            for (var i = 0; i < this.Points.Count; i++)
            {
                var curList = this.Points[i];
                for (var j = 0; j < curList.Count; j++)
                {
                    if (curList[j] == point)
                    {
                        return total;
                    }

                    total++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Flattens all chunks into one list in order; the capacity uses the tracked count so the
        /// result does not regrow.
        /// </summary>
        public IList<Point> GetClone()
        {
            IList<Point> points = new List<Point>(this.count);

            for (var i = 0; i < this.Points.Count; i++)
            {
                var curList = this.Points[i];
                for (var j = 0; j < curList.Count; j++)
                {
                    points.Add(curList[j]);
                }
            }

            return points;
        }

        /// <summary>
        /// This leaves Points with one new empty chunk that currentList refers to, so Add
        /// after Clear appends to a list in Points.
        /// </summary>
        public void Clear()
        {
            this.Points.Clear();
            this.currentList = new List<Point>();
            this.Points.Add(this.currentList);
            this.count = 0;
        }

        /// <summary>
        /// Repacks all points into full chunks of collectionMaxSize, undoing gaps left by removals;
        /// for example chunks of 4990 and 20 become one chunk of 5010 capped as 5000 and 10.
        /// </summary>
        public void ReOrder()
        {
            IList<IList<Point>> newList = new List<IList<Point>>();
            IList<Point> currentNewList = new List<Point>();
            newList.Add(currentNewList);

            var total = 0;
            for (var i = 0; i < this.Points.Count; i++)
            {
                var curList = this.Points[i];
                for (var j = 0; j < curList.Count; j++)
                {
                    if (currentNewList.Count >= this.collectionMaxSize)
                    {
                        currentNewList = new List<Point>();
                        newList.Add(currentNewList);
                    }

                    currentNewList.Add(curList[j]);
                    total++;
                }
            }

            // Clear runs before the new chunks are assigned so the old lists are dropped; the
            // fields are then replaced together so Points, currentList and count agree again.
            this.Clear();
            this.Points = newList;
            this.currentList = currentNewList;
            this.count = total;
        }

        public Point this[int index]
        {
            get
            {
                return this.GetPoint(index);
            }
        }
    }
}
