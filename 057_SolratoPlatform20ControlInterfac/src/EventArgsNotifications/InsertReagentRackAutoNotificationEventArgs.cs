/*
 * Auto-notification asking for a reagent rack to be inserted. It carries the tray position, the
 * rack type and the maximum number of hotel shelves alongside the base id, level and visibility.
 * All values are read-only after construction.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for reagent rack insertion notifications
    /// </summary>
    public class InsertReagentRackAutoNotificationEventArgs : AutoNotificationEventArgs
    {
        public InsertReagentRackAutoNotificationEventArgs(Guid id, Defines.NotificationLevel level, bool isVisible, int trayPosition, 
            ReagentRackType insertRack, int maxShelvesInHotel) : base(id, level, isVisible) 
        {
            TrayPosition = trayPosition;
            InsertRack = insertRack;
            MaxShelvesInHotel = maxShelvesInHotel;
        }

        public int TrayPosition { get; }
        public ReagentRackType InsertRack { get; }
        public int MaxShelvesInHotel { get; }
    }
}
