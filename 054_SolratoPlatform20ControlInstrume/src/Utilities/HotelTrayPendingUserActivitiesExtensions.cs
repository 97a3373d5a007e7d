/*
 * Converts between hotel tray user-activity flags and shelf numbers, rack positions and per-kind
 * lists. Three arrays hold the load, remove and reagent-rack activities in shelf order, and the
 * Current… methods filter a combined flag value against them, yielding the set flags in that
 * order. Two dictionaries map single activities to shelf numbers and rack positions and return -1
 * for anything not listed. The ShelfNumberTo… methods index the arrays by shelf minus one, and the
 * masks group the flags for quick bitwise tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    public static class HotelTrayPendingUserActivitiesExtensions
    {
        /// <summary>
        /// Order matters: element i is the activity for shelf i+1. ShelfNumberToLoadTrayActivity
        /// relies on this, and CurrentLoadTrayActivities yields its results in this order.
        /// </summary>
        private static HotelTrayPendingUserActivities[] _allLoadActivities = 
        {
                HotelTrayPendingUserActivities.LoadUpperTray,
                HotelTrayPendingUserActivities.LoadLowerTray,
                HotelTrayPendingUserActivities.LoadTrayOnShelf3,
                HotelTrayPendingUserActivities.LoadTrayOnShelf4,
                HotelTrayPendingUserActivities.LoadTrayOnShelf5,
                HotelTrayPendingUserActivities.LoadTrayOnShelf6
            };

        /// <summary>
        /// Uses the same shelf ordering as the load array, which ShelfNumberToRemoveTrayActivity
        /// and CurrentRemoveTrayActivities depend on.
        /// </summary>
        private static HotelTrayPendingUserActivities[] _allRemoveActivities = 
        {
                HotelTrayPendingUserActivities.RemoveUpperTray,
                HotelTrayPendingUserActivities.RemoveLowerTray,
                HotelTrayPendingUserActivities.RemoveTrayOnShelf3,
                HotelTrayPendingUserActivities.RemoveTrayOnShelf4,
                HotelTrayPendingUserActivities.RemoveTrayOnShelf5,
                HotelTrayPendingUserActivities.RemoveTrayOnShelf6
            };

        /// <summary>
        /// Tray 1 comes before tray 2, and A before B within each tray;
        /// CurrentLoadReagentRackActivities yields in this order.
        /// </summary>
        private static HotelTrayPendingUserActivities[] _allLoadReagentRackActivities = 
        {
                HotelTrayPendingUserActivities.LoadTray1ReagA,
                HotelTrayPendingUserActivities.LoadTray1ReagB,
                HotelTrayPendingUserActivities.LoadTray2ReagA,
                HotelTrayPendingUserActivities.LoadTray2ReagB
            };

        /// <summary>
        /// Keys are single flags only, so a combined value such as LoadUpperTray | LoadLowerTray is
        /// not found. Reagent rack loads map to their tray number: LoadTray1ReagB gives 1 and
        /// LoadTray2ReagA gives 2.
        /// </summary>
        private static Dictionary<HotelTrayPendingUserActivities, int> _userActivitiesToShelfNumber = new Dictionary
            <HotelTrayPendingUserActivities, int>
        {
            {HotelTrayPendingUserActivities.RemoveUpperTray, 1},
            {HotelTrayPendingUserActivities.RemoveLowerTray, 2},
            {HotelTrayPendingUserActivities.RemoveTrayOnShelf3, 3},
            {HotelTrayPendingUserActivities.RemoveTrayOnShelf4, 4},
            {HotelTrayPendingUserActivities.RemoveTrayOnShelf5, 5},
            {HotelTrayPendingUserActivities.RemoveTrayOnShelf6, 6},
            {HotelTrayPendingUserActivities.LoadUpperTray, 1},
            {HotelTrayPendingUserActivities.LoadLowerTray, 2},
            {HotelTrayPendingUserActivities.LoadTrayOnShelf3, 3},
            {HotelTrayPendingUserActivities.LoadTrayOnShelf4, 4},
            {HotelTrayPendingUserActivities.LoadTrayOnShelf5, 5},
            {HotelTrayPendingUserActivities.LoadTrayOnShelf6, 6},
            {HotelTrayPendingUserActivities.LoadTray1ReagA, 1},
            {HotelTrayPendingUserActivities.LoadTray1ReagB, 1},
            {HotelTrayPendingUserActivities.LoadTray2ReagA, 2},
            {HotelTrayPendingUserActivities.LoadTray2ReagB, 2}
        };

        /// <summary>
        /// Every reagent rack load maps to position 2; ToRackPosition returns -1 for all other
        /// activities.
        /// </summary>
        private static Dictionary<HotelTrayPendingUserActivities, int> _userActivityToRackPosition = new
            Dictionary<HotelTrayPendingUserActivities, int>
            {
               {HotelTrayPendingUserActivities.LoadTray1ReagA, 2},
               {HotelTrayPendingUserActivities.LoadTray1ReagB, 2},
               {HotelTrayPendingUserActivities.LoadTray2ReagA, 2},
               {HotelTrayPendingUserActivities.LoadTray2ReagB, 2}
            };

        /// <summary>
        /// Covers the door and jam notices plus the upper and lower trays only; shelves 3 to 6 and
        /// the reagent rack loads are outside it.
        /// </summary>
        public const HotelTrayPendingUserActivities SmallHotelMask = HotelTrayPendingUserActivities.CloseDoor |
                                                                     HotelTrayPendingUserActivities.JammedTray |
                                                                     HotelTrayPendingUserActivities.RemoveUpperTray |
                                                                     HotelTrayPendingUserActivities.RemoveLowerTray |
                                                                     HotelTrayPendingUserActivities.LoadUpperTray |
                                                                     HotelTrayPendingUserActivities.LoadLowerTray;

        /// <summary>
        /// Union of the six load flags; CurrentLoadTrayActivities tests against it before
        /// filtering. Being constants, these masks can be combined with activity values without any
        /// runtime setup.
        /// </summary>
        public const HotelTrayPendingUserActivities LoadTrayMask = HotelTrayPendingUserActivities.LoadUpperTray |
                                                                   HotelTrayPendingUserActivities.LoadLowerTray |
                                                                   HotelTrayPendingUserActivities.LoadTrayOnShelf3 |
                                                                   HotelTrayPendingUserActivities.LoadTrayOnShelf4 |
                                                                   HotelTrayPendingUserActivities.LoadTrayOnShelf5 |
                                                                   HotelTrayPendingUserActivities.LoadTrayOnShelf6;

        public const HotelTrayPendingUserActivities RemoveTrayMask = HotelTrayPendingUserActivities.RemoveUpperTray |
                                                                     HotelTrayPendingUserActivities.RemoveLowerTray |
                                                                     HotelTrayPendingUserActivities.RemoveTrayOnShelf3 |
                                                                     HotelTrayPendingUserActivities.RemoveTrayOnShelf4 |
                                                                     HotelTrayPendingUserActivities.RemoveTrayOnShelf5 |
                                                                     HotelTrayPendingUserActivities.RemoveTrayOnShelf6;

        public const HotelTrayPendingUserActivities LoadReagentRackMask = HotelTrayPendingUserActivities.LoadTray1ReagA |
                                                                          HotelTrayPendingUserActivities.LoadTray1ReagB |
                                                                          HotelTrayPendingUserActivities.LoadTray2ReagA |
                                                                          HotelTrayPendingUserActivities.LoadTray2ReagB;

        /// <summary>
        /// Exposes the private array, typed as IEnumerable, in shelf order.
        /// </summary>
        public static IEnumerable<HotelTrayPendingUserActivities> AllLoadTrayActivities
        {
            get { return _allLoadActivities; }
        }

        public static IEnumerable<HotelTrayPendingUserActivities> AllRemoveTrayActivities
        {
            get { return _allRemoveActivities; }
        }

        public static IEnumerable<HotelTrayPendingUserActivities> AllLoadReagentReagentRackActivities
        {
            get { return _allLoadReagentRackActivities; }
        }

        public static IEnumerable<HotelTrayPendingUserActivities> CurrentLoadTrayActivities(
            this HotelTrayPendingUserActivities activities)
        {
            // The mask test is an early exit. When it passes, HasFlag keeps each listed activity
            // whose bits are all set. Example: LoadLowerTray | LoadTrayOnShelf4 | CloseDoor yields
            // LoadLowerTray and then LoadTrayOnShelf4. Because this is an iterator, the filtering
            // runs only when the result is enumerated, and again on each enumeration.
            if ((activities & LoadTrayMask) != HotelTrayPendingUserActivities.None)
            {
                foreach (var activity in AllLoadTrayActivities.Where(a => activities.HasFlag(a)))
                {
                    yield return activity;
                }
            }
        }

        public static IEnumerable<HotelTrayPendingUserActivities> CurrentRemoveTrayActivities(
            this HotelTrayPendingUserActivities activities)
        {
            // Works like the load variant but checks the remove array; a value holding only load
            // flags yields nothing.
            if ((activities & RemoveTrayMask) != HotelTrayPendingUserActivities.None)
            {
                foreach (var activity in AllRemoveTrayActivities.Where(a => activities.HasFlag(a)))
                {
                    yield return activity;
                }
            }
        }

        public static IEnumerable<HotelTrayPendingUserActivities> CurrentLoadReagentRackActivities(
            this HotelTrayPendingUserActivities activities)
        {
            // Example: LoadTray2ReagB | RemoveUpperTray yields only LoadTray2ReagB.
            if ((activities & LoadReagentRackMask) != HotelTrayPendingUserActivities.None)
            {
                foreach (var activity in AllLoadReagentReagentRackActivities.Where(a => activities.HasFlag(a)))
                {
                    yield return activity;
                }
            }
        }

        public static int ToShelfNumber(this HotelTrayPendingUserActivities activity)
        {
            int shelfNumber;
            if (_userActivitiesToShelfNumber.TryGetValue(activity, out shelfNumber))
            {
                return shelfNumber;
            }
            // Returns -1 for activities without a shelf, such as CloseDoor, JammedTray or None,
            // and for any combination of flags.
            return -1;
        }

        public static int ToRackPosition(this HotelTrayPendingUserActivities activity)
        {
            int rackPosition;
            if (_userActivityToRackPosition.TryGetValue(activity, out rackPosition))
            {
                return rackPosition;
            }
            // Returns -1 for every value other than the four reagent rack loads.
            return -1;
        }

        public static HotelTrayPendingUserActivities ShelfNumberToLoadTrayActivity(this int shelfNumber)
        {
            // This is an extension on int, so it can be called as
            // 3.ShelfNumberToLoadTrayActivity(), which gives LoadTrayOnShelf3. Valid shelves are 1
            // to 6, matching the six array entries; 0 or 7 throws.
            if (shelfNumber < 1 || shelfNumber > 6)
            {
                throw new ArgumentOutOfRangeException("shelfNumber");
            }
            return _allLoadActivities[shelfNumber - 1];
        }

        public static HotelTrayPendingUserActivities ShelfNumberToRemoveTrayActivity(this int shelfNumber)
        {
            if (shelfNumber < 1 || shelfNumber > 6)
            {
                throw new ArgumentOutOfRangeException("shelfNumber");
            }
            // Shelf minus one is the index: shelf 1 gives RemoveUpperTray and shelf 2 gives
            // RemoveLowerTray.
            return _allRemoveActivities[shelfNumber - 1];
        }

        public static bool UsesReagA(this HotelTrayPendingUserActivities activity)
        {
            // True when either reagent-A load flag is present, even alongside other flags:
            // LoadTray2ReagA gives true and LoadTray1ReagB gives false.
            return (activity & (HotelTrayPendingUserActivities.LoadTray1ReagA |
                                HotelTrayPendingUserActivities.LoadTray2ReagA)) != 0;
        }
    }
}
