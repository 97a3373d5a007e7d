namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    /// <summary>
    ///     ViewModel-Interface that can be used for elements located upon an <see cref="System.Windows.Controls.ItemsControl" />.
    ///     Via this interface ViewModels gain access to drag'n'drop functionality used by these Items.
    /// </summary>
    public interface IElementDraggableViewModel
    {
        /// <summary>
        ///     Connection point for handling the event of an item being dragged and dropped.
        /// </summary>
        bool IsValidDragSource();

        /// <summary>
        ///     Connection point to retrieve the data an item contains and that is transferred during a drag'n'drop operation.
        /// </summary>
        object GetDragData();

        /// <summary>
        ///     Connection point for removing data after succesfully transfering it via drag'n'drop.
        /// </summary>
        void Remove();
    }
}
