/*
 * Base tray view model that acts as both drag source and drop target when trays are rearranged
 * between hotel shelves. Dragging onto, leaving or dropping on another tray raises the matching
 * event carrying the dragged tray, and ShelfViewModel subscribes to these events. A tray can be
 * dragged only while its request waits for user action and it is not locked.
 */
using System;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    public class TrayViewModelBase : ValidatingViewModel, IElementDropTargetViewModel, IElementDraggableViewModel
    {
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem; 
        public IRackTray RackTray { get; }
        /// <summary>
        /// Set to stop this tray from being dragged even when the request state would allow it.
        /// </summary>
        public bool IsDragAndDropLocked { get; set; }

        public event EventHandler<TrayDroppedEventArgs> TrayDroppedEvent;
        public event EventHandler<TrayDroppedEventArgs> TrayDragEnterEvent;
        public event EventHandler<TrayDroppedEventArgs> TrayDragLeaveEvent;

        public TrayViewModelBase(IRackTray rackTray, IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            _instrumentActivityListItem = instrumentActivityListItem;
            RackTray = rackTray;
        }

        /// <summary>
        /// Leaves RackTray and the request null, which makes IsValidDragSource return false.
        /// </summary>
        protected TrayViewModelBase() // need empty protected constructor for progeny to use
        {
        }

        public void DragEnter(Object dragViewModel)
        {
            // A tray dragged over itself raises nothing.
            if (ReferenceEquals(dragViewModel, this)) return;

            // The cast throws InvalidCastException if the payload is anything but a
            // TrayViewModelBase; a null payload passes through as null.
            TrayDragEnterEvent?.Invoke(this, new TrayDroppedEventArgs((TrayViewModelBase)dragViewModel));
        }

        public void DragLeave(Object dragViewModel)
        {
            if (ReferenceEquals(dragViewModel, this)) return;

            TrayDragLeaveEvent?.Invoke(this, new TrayDroppedEventArgs((TrayViewModelBase)dragViewModel));
        }

        /// <summary>
        /// Same self-check and cast as DragEnter; ShelfViewModel passes the raised event upward.
        /// </summary>
        public void Drop(Object dragViewModel)
        {
            if (ReferenceEquals(dragViewModel, this)) return;

            TrayDroppedEvent?.Invoke(this, new TrayDroppedEventArgs((TrayViewModelBase) dragViewModel));
        }

        public bool IsValidDropTarget(Object dragViewModel)
        {
            // Any object other than this tray is accepted as a target.
            return !ReferenceEquals(dragViewModel, this);
        }

        public bool IsValidDragSource()
        {
            // Dragging requires a request in the UserActionRequired state and IsDragAndDropLocked
            // being false.
            return _instrumentActivityListItem != null && _instrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired && !IsDragAndDropLocked;
        }

        /// <summary>
        ///     Remove this object and replace it by another one, in the same place but in another collection.
        ///     Only implemented for Drag And Drop elements if they can be replaced. 
        /// </summary>
        public void Remove()
        {
        }

        /// <summary>
        /// Returns the view model itself as the drag payload, matching the TrayViewModelBase cast
        /// in DragEnter, DragLeave and Drop.
        /// </summary>
        public object GetDragData()
        {
            return this;
        }
    }
}
