/*
 * Orders items by whether they appear in a given list of selected items, so a sort can separate
 * selected rows from unselected ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Resources.DataGridSorting
{
    /// <summary>
    /// Sorts selected items to the top of the data grid.
    /// </summary>
    class SelectionComparer : IComparer
    {

        /// <summary>
        /// The list is held by reference, so later changes to it change how items compare.
        /// </summary>
        private readonly List<object> _selectedItems;

        internal SelectionComparer(List<object> selectedItems)
        {
            _selectedItems = selectedItems;
        }

        public int Compare(object x, object y)
        {
            bool xSelected = _selectedItems.Contains(x);
            bool ySelected = _selectedItems.Contains(y);
            // bool.CompareTo ranks false before true, so x unselected and y selected gives a
            // negative result; two selected or two unselected items compare equal.
            return xSelected.CompareTo(ySelected);
        }
    }
}
