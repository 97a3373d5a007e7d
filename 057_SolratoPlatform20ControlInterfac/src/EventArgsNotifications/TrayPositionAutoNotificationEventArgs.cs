/*
 * Auto-notification about a hotel tray position, carrying the position, the shelf count and
 * whether the tray is removable. LargeHotel is derived from the shelf count and is true once it
 * reaches HotelShelves.MaxLarge8KHotelShelves, which is 6. For example, six shelves give true and
 * two give false.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;
    using Solrato.Platform20.Control.Interfaces.Hotel;

    /// <summary>
    /// Event args for TrayPosition notifications
    /// </summary>
    public class TrayPositionAutoNotificationEventArgs : AutoNotificationEventArgs
    {
        public TrayPositionAutoNotificationEventArgs(Guid id, Defines.NotificationLevel level, bool isVisible, int trayPosition, int shelfCount, 
            bool hasRemovableTray) : base(id, level, isVisible) 
        {
            TrayPosition = trayPosition;
            ShelfCount = shelfCount;
            HasRemovableTray = hasRemovableTray;
        }

        public int TrayPosition { get; }
        public bool LargeHotel => ShelfCount >= HotelShelves.MaxLarge8KHotelShelves;
        public int ShelfCount { get; }
        public bool HasRemovableTray { get; }
    }
}
