namespace Solrato.Platform20.Common.Resources.DragAndDrop {
    /// <summary>
    ///     ViewModel-Interface that can be used for elements located upon an <see cref="System.Windows.Controls.ItemsControl" />.
    ///     Via this interface ViewModels gain access to events raised when the mouse cursor hovers over an element.
    /// </summary>
    public interface IElementDropTargetViewModel {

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

        /// <summary>
        ///     Connection point for handling the event of an occurring drag'n'drop operation.
        ///     The drag-data of an element that was dragged and dropped will be used in order to operate on the source ViewModel.
        /// </summary>
        /// <param name="dragViewModel">
        ///     The ViewModel representing the data an item holds and that has to be transferred during a drag'n'drop operation.
        /// </param>
        void Drop(object dragViewModel);
        
        /// <summary>
        ///     Connection point for handling the event of a mouse cursor hovering over an element while dragging.<br/>
        ///     This should only tests whether the dragged object can be dropped in the underlying object.<br/>
        /// </summary>
        /// <param name="dragViewModel">
        ///     The ViewModel of the element that was dragged and dropped.
        /// </param>
        /// <returns>
        ///     The view model.
        /// </returns>
        bool IsValidDropTarget(object dragViewModel);
    }
}
