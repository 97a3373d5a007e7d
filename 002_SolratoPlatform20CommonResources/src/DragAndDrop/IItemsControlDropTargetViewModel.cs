namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    /// <summary>
    ///     ViewModel-Interface to be implemented when creating a new ViewModel housing a collection
    ///     of elements tethered to an <see cref="System.Windows.Controls.ItemsControl" />.
    /// </summary>
    public interface IItemsControlDropTargetViewModel
    {
        /// <summary>
        /// Check if this object view model accepts the drop of the objects or views model.<br/>
        /// The drag and drop code will check if the target object is an instance of this interface. If it implements this interface
        /// this method is called. If it does not implement this interface the drag and drop logic tries to find and 
        /// IElementDropTargetViewModel interface directly on the object. 
        /// </summary>
        /// <param name="dragViewModel">
        ///     The ViewModel of the element that was dragged and dropped.
        /// </param>
        /// <returns>
        ///     True if the target object can accept the dropped object or view model<br/>
        ///     False if the target object can not accept the dropped object.
        /// </returns>
        bool IsValidDropTarget(object dragViewModel);
    }
}
