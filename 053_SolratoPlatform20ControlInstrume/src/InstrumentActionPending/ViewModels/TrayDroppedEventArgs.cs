/*
 * Carries the tray view model being dragged, shared by the drop, drag-enter and drag-leave events.
 */
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
    public class TrayDroppedEventArgs : EventArgs
    {
        public TrayViewModelBase DroppedTray { get; private set; }


        public TrayDroppedEventArgs(TrayViewModelBase droppedTray)
        {
            DroppedTray = droppedTray;
        }
    }
}
