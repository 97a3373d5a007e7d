namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    /// <summary>
    ///     ViewModel-Interface that can be used for elements located upon an <see cref="System.Windows.Controls.ItemsControl" />.
    ///     Via this interface ViewModels gain access to events raised when the mouse cursor hovers over an element.
    /// </summary>
    public interface IElementDragOverViewModel
    {
        /// <summary>
        ///     Connection point for handling the event of a mouse cursor hovering over an element while dragging.
        /// </summary>
        /// <param name="dragViewModel">
        ///     The ViewModel of the element that was dragged and dropped.
        /// </param>
        void DragEnter(object dragViewModel);

        /// <summary>
        ///     Connection point for handling the event of a mouse cursor leaving an element while dragging.
        /// </summary>
        /// <param name="dragViewModel">
        ///     The ViewModel of the element that was dragged and dropped.
        /// </param>
        void DragLeave(object dragViewModel);
    }
}
