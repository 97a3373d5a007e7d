/*
 * Tracks the set of pending user activities for the hotel trays and, at each update, works out
 * which flags appeared and which went away since the last state. UpdateState stores both
 * differences before it replaces the last state, so RemovedActivities and NewActivities always
 * describe the most recent change. Two separate mappers give each activity and each reminder its
 * own Guid.
 */
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class TrayNotificationManager
    {
        #region Fields

        /// <summary>
        /// There are separate maps for activities and reminders, so the same flag gets different
        /// ids in each map.
        /// </summary>
        private readonly EnumToGuidMapper<HotelTrayPendingUserActivities> _activityIdMap = new EnumToGuidMapper<HotelTrayPendingUserActivities>(true);
        private readonly EnumToGuidMapper<HotelTrayPendingUserActivities> _reminderIdMap = new EnumToGuidMapper<HotelTrayPendingUserActivities>(true);

        /// <summary>
        /// This starts at the default value of the enum, and Clear sets it explicitly to None.
        /// </summary>
        private HotelTrayPendingUserActivities _lastTrayUserActivities;

        #endregion

        #region Public methods and properties

        public HotelTrayPendingUserActivities RemovedActivities { get; private set; }

        public HotelTrayPendingUserActivities NewActivities { get; private set; }

        public HotelTrayPendingUserActivities CurrentActivities
        {
            get
            {
                return _lastTrayUserActivities;
            }
        }

        public void Clear()
        {
            _lastTrayUserActivities = HotelTrayPendingUserActivities.None;
            RemovedActivities = HotelTrayPendingUserActivities.None;
            NewActivities = HotelTrayPendingUserActivities.None;
        }

        #endregion

        #region Internal methods and properties

        internal System.Guid GetId(HotelTrayPendingUserActivities activity)
        {
            return _activityIdMap.GetId(activity);
        }

        internal System.Guid GetReminderId(HotelTrayPendingUserActivities reminder)
        {
            return _reminderIdMap.GetId(reminder);
        }

        internal void UpdateState(HotelTrayPendingUserActivities newState)
        {
            // Both differences are taken against the old state, so these lines must run before the
            // assignment below.
            RemovedActivities = FindRemovedHotelTrayPendingUserActivities(_lastTrayUserActivities, newState);
            NewActivities = FindNewHotelTrayPendingUserActivities(_lastTrayUserActivities, newState);
            _lastTrayUserActivities = newState;
        }

        /// <summary>
        /// The expression equals previous &amp; ~current. For example, previous 0110 and current
        /// 0011 give (0010 ^ 0110) &amp; 0110 = 0100, the flag that was dropped.
        /// </summary>
        internal static HotelTrayPendingUserActivities FindRemovedHotelTrayPendingUserActivities(HotelTrayPendingUserActivities previous, HotelTrayPendingUserActivities current)
        {
            // Calculate the removed user activities
            return ((previous & current) ^ previous) & previous;
        }

        /// <summary>
        /// The expression equals current &amp; ~previous. For example, previous 0110 and current
        /// 0011 give (0010 ^ 0011) &amp; 0011 = 0001, the flag that was added.
        /// </summary>
        internal static HotelTrayPendingUserActivities FindNewHotelTrayPendingUserActivities(HotelTrayPendingUserActivities previous, HotelTrayPendingUserActivities current)
        {
            // Calculate the new user activities
            return ((previous & current) ^ current) & current;
        }

        #endregion
    }
}
