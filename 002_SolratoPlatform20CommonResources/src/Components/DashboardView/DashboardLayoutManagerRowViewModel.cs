/*
 * Groups the layout editor cells of one row so they can all be emptied at once; the drag-over
 * hooks do nothing at row level.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    /// <summary>
    /// This class is responsible for the elements in one row.
    /// </summary>
    public class DashboardLayoutManagerRowViewModel : PropertyChangedNotifier, IElementDragOverViewModel
    {
        public List<DashboardLayoutManagerElementViewModel> Elements { get; }
        public DashboardLayoutManagerRowViewModel(
            List<DashboardLayoutManagerElementViewModel> elements)
        {
            Elements = elements;
        }

        /// <summary>
        /// Each cleared cell raises its own IsEmpty and Content notifications; the elements
        /// themselves keep their last temporary position.
        /// </summary>
        public void Reset()
        {
            foreach (var element in Elements)
            {
                element.Content = null;
            }
        }

        public void DragEnter(object dragViewModel)
        {
            return;
        }

        public void DragLeave(object dragViewModel)
        {
            return;
        }
    }
}
