namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    /// <summary>
    ///     ViewModel-Interface to be implemented when creating a new ViewModel housing a collection
    ///     of elements tethered to an <see cref="System.Windows.Controls.ItemsControl" />.
    /// </summary>
    public interface IItemsControlDragAndDropViewModel
    {
        /// <summary>
        ///     Connection point for the <see cref="DragAndDropAdapter" /> in order to call back in case
        ///     of a successful drag'n'drop operation.
        ///     The collection implemented by a ViewModel will be moved accordingly.
        /// </summary>
        /// <param name="fromIndex">
        ///     The index to move from.
        /// </param>
        /// <param name="toIndex">
        ///     The index to move to.
        /// </param>
        /// <param name="draggedValue">
        ///     The value which has been dragged and will be moved from <paramref name="fromIndex" /> to
        ///     <paramref name="toIndex" />.
        /// </param>
        void Move(int fromIndex, int toIndex, object draggedValue);
    }
}
