namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Class ChartDataCollection. This class cannot be inherited.
    /// </summary>
    public sealed class ChartDataCollection<T> : ICollection<T>
    {
        /// <summary>
        /// The _inner list
        /// </summary>
        private readonly List<T> innerList;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataCollection{T}" /> class.
        /// </summary>
        public ChartDataCollection()
        {
            this.innerList = new List<T>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataCollection{T}" /> class.
        /// </summary>
        /// <param name="capacity">Capacity of the List.</param>
        public ChartDataCollection(int capacity)
        {
            this.innerList = new List<T>(capacity);
        }

        /// <summary>
        /// Occurs when [data collection changed].
        /// </summary>
        private event NotifyCollectionChangedEventHandler DataCollectionChanged;

        #region ICollection<T> Members

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                this.DataCollectionChanged += value;
            }

            remove
            {
                this.DataCollectionChanged -= value;
            }
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.DataCollectionChanged != null)
            {
                this.DataCollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            // A bar curve is given the next free stack level at add time, before it is in the
            // list, so it never counts itself.
            var barCurveEle = item as IBarCurveElement;
            if (barCurveEle != null)
            {
                // Stack levels depend on add order: the first bar curve gets 0, the next 1, and so
                // on.
                barCurveEle.StackLevel = this.GetBarItemLevel();
            }

            this.innerList.Add(item);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // The removed items are copied first so listeners still receive them after the inner
            // list is emptied.
            var removedItem = new List<T>(this.innerList);
            this.innerList.Clear();
            // Clear raises a Remove with the copied list starting at index 0, not a Reset, so
            // listeners see every removed item.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, 0));
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.</returns>
        public bool Contains(T item)
        {
            return this.innerList.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.ICollection`1.
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Design", "CA1033: Interface methods should be callable by child types", Justification = "Don't want to test read-only based on this property check")]
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param><returns>
        /// if item was successfully removed; otherwise, false.
        /// </returns>
        public bool Remove(T item)
        {
            var result = this.innerList.Remove(item);
            if (result)
            {
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            }

            return result;
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator`1 that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Items the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>T.</returns>
        public T this[int index]
        {
            get
            {
                return this.innerList[index];
            }
        }

        /// <summary>
        /// Gets the item level.
        /// </summary>
        /// <returns>System.Int32.</returns>
        private int GetBarItemLevel()
        {
            // Only bar curves whose BarType is not None count; with none present the level is 0,
            // otherwise one above the highest, so levels 0 and 3 give 4.
            var itemLevel = int.MinValue;
            var anyValidItem = false;
            foreach (IBarCurveElement item in this.innerList.Where(item => item is IBarCurveElement))
            {
                if (item.BarType != BarTypes.None)
                {
                    if (item.StackLevel > itemLevel)
                    {
                        itemLevel = item.StackLevel;
                        anyValidItem = true;
                    }
                }
            }

            if (!anyValidItem)
            {
                return 0;
            }

            return (itemLevel + 1);
        }

        /// <summary>
        /// Gets the parent bar points.
        /// </summary>
        /// <param name="stackIndex">Index of the stack.</param>
        /// <returns>List{Point}.</returns>
        internal List<System.Windows.Point> GetPreviousBarPoints(int stackIndex)
        {
            // The predecessor is the bar curve on the level directly below; the first match in
            // list order wins.
            var predecessorStackLevel = stackIndex - 1;
            foreach (var barCurveEle in this.innerList.Where(item => item is IBarCurveElement))
            {
                var barElement = (IBarCurveElement)barCurveEle;
                if (barElement.BarType != BarTypes.None)
                {
                    if (barElement.StackLevel == predecessorStackLevel)
                    {
                        var curve = barCurveEle as ICurveBase;
                        if (curve != null)
                        {
                            // The lock is held only while the reference is read; the returned list
                            // is the curve's own list, not a copy, so later reads are not covered
                            // by it.
                            lock (curve.CurvePoints)
                            {
                                return curve.CurvePoints;
                            }
                        }
                    }
                }
            }

            // A level with no predecessor, such as level 0, gets an empty list so callers can
            // treat it as a zero base.
            return new List<System.Windows.Point>();
        }

        /// <summary>
        /// Hides all selected bars.
        /// </summary>
        /// <returns><c>true</c> if the last bar curve hid a bar, <c>false</c> otherwise.</returns>
        internal bool HideAllSelectedBars()
        {
            // The flag is overwritten by each bar curve, so it reflects only the last interactive
            // bar curve, not any of them.
            var anyBarElementHided = false;
            foreach (var barCurveEle in this.innerList.Where(item => item is IBarCurveElement))
            {
                var barElement = (IBarCurveElement)barCurveEle;
                if (barElement.BarType != BarTypes.None)
                {
                    var multiBarCurve = barCurveEle as InteractiveBarCurve;
                    if (multiBarCurve != null)
                    {
                        anyBarElementHided = multiBarCurve.HideAllLocallySelectedBar();
                    }
                }
            }

            return anyBarElementHided;
        }

        /// <summary>
        /// Shows or Unhide all hidden bars.
        /// </summary>
        /// <returns><c>true</c> if the last bar curve showed a bar, <c>false</c> otherwise.</returns>
        internal bool ShowAllHiddenBars()
        {
            // As with hiding, only the last interactive bar curve's result is returned.
            var resultFlagForAnyBarElementUnHided = false;
            foreach (var barCurveEle in this.innerList.Where(item => item is IBarCurveElement))
            {
                var barElement = (IBarCurveElement)barCurveEle;
                if (barElement.BarType != BarTypes.None)
                {
                    var multiBarCurve = barCurveEle as InteractiveBarCurve;
                    if (multiBarCurve != null)
                    {
                        resultFlagForAnyBarElementUnHided = multiBarCurve.ShowAllHiddenBarLocally();
                    }
                }
            }

            return resultFlagForAnyBarElementUnHided;
        }
    }
}
