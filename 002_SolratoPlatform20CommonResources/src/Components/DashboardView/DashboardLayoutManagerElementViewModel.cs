/*
 * Models one cell of the drag-and-drop layout editor at a fixed row and column. A cell holds at
 * most one dashboard element, and assigning an element stamps the cell's coordinates into the
 * element's temporary position. Dragging hands the source cell itself over as drag data, and
 * dropping it on another cell swaps the two cells' contents.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    /// <summary>
    /// This class is responsible for a single element of the layout which has drag and drop functionality.
    /// </summary>
    public class DashboardLayoutManagerElementViewModel : PropertyChangedNotifier, IElementDropTargetViewModel, IElementDraggableViewModel
    {
        /// <summary>
        /// Fixed at construction and written into each element assigned to this cell.
        /// </summary>
        private readonly int _rowIndex;
        private readonly int _colIndex;
        private DashboardElementViewModel _content;
        private bool _isDragOver;

        public bool IsEmpty => Content == null;

        public bool IsDragOver
        {
            get => _isDragOver;
            set
            {
                if (_isDragOver == value)
                {
                    return;
                }

                _isDragOver = value;
                RaisePropertyChanged(() => IsDragOver);
            }
        }

        public DashboardElementViewModel Content
        {
            get => _content;
            set
            {
                if (_content == value)
                {
                    return;
                }

                _content = value;
                // Null-conditional because emptying a cell is allowed; the element removed from
                // the cell keeps its old temporary position.
                _content?.SetTempLayoutPosition(_rowIndex, _colIndex);
                RaisePropertyChanged(() => IsEmpty);
                RaisePropertyChanged(() => Content);
            }
        }

        public DashboardLayoutManagerElementViewModel(int rowIndex, int colIndex)
        {
            _rowIndex = rowIndex;
            _colIndex = colIndex;
        }

        public void DragEnter(object dragViewModel)
        {
            IsDragOver = true;
        }

        public void DragLeave(object dragViewModel)
        {
            IsDragOver = false;
        }

        /// <summary>
        /// Example: dragging filled cell A onto empty cell B gives B the element and leaves A
        /// empty, and each assignment updates the temporary position through the Content setter.
        /// </summary>
        public void Drop(object dragViewModel)
        {
            if (!IsValidDropTarget(dragViewModel))
            {
                return;
            }

            if (!(dragViewModel is DashboardLayoutManagerElementViewModel dragModel))
            {
                return;
            }

            var oldContent = Content;
            Content = dragModel.Content;
            dragModel.Content = oldContent;

            // Cleared after the swap so the cell no longer reports a drag over it.
            IsDragOver = false;
        }

        public bool IsValidDropTarget(object dragViewModel)
        {
            return dragViewModel is DashboardLayoutManagerElementViewModel;
        }

        /// <summary>
        /// Empty cells cannot start a drag.
        /// </summary>
        public bool IsValidDragSource()
        {
            return Content != null;
        }

        public void Remove()
        {
            return;
        }

        public object GetDragData()
        {
            return this;
        }
    }
}
