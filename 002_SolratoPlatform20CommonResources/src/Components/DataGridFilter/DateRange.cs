/*
 * Holds a date filter as explicit From/To bounds or as preset flags, and turns it into concrete
 * bounds based on the local clock each time a getter is read. ActualFrom and ActualTo check the
 * presets in the same order. When several flags are set, the first of IsToday, IsLastSevenDays,
 * IsThisMonth, IsLastMonth and IsLast30Days wins, and From/To are returned only when no flag is
 * set.
 */
using System;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class DateRange
    {
        public DateTime? From { get; set; }

        public DateTime? To { get; set; }

        public bool IsToday { get; set; }
        public bool IsLastSevenDays { get; set; }
        public bool IsThisMonth { get; set; }
        public bool IsLastMonth { get; set; }
        public bool IsLast30Days { get; set; }

        /// <summary>
        /// True when either bound or any preset flag is set; it does not check that From comes
        /// before To.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return To.HasValue | From.HasValue | IsToday | IsLastSevenDays | IsThisMonth | IsLastMonth | IsLast30Days;
            }
        }


        public DateTime? ActualFrom
        {
            get
            {
                if (IsToday)
                {
                    return DateTime.Now.Date;
                }

                if (IsLastSevenDays)
                {
                    // Together with ActualTo returning yesterday, this covers seven whole days
                    // that end yesterday: on the 10th it gives the 3rd to the 9th.
                    return DateTime.Now.Date.AddDays(-7);
                }

                if (IsThisMonth)
                {
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                }

                if (IsLastMonth)
                {
                    // Steps back from the first of the current month, so on 15 March it gives 1
                    // February, and in January it gives 1 December of the previous year.
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                }

                if (IsLast30Days)
                {
                    return DateTime.Now.Date.AddDays(-30);
                }

                return From;
            }
        }


        public DateTime? ActualTo
        {
            get
            {
                if (IsToday)
                {
                    return DateTime.Now.Date;
                }

                if (IsLastSevenDays)
                {
                    return DateTime.Now.Date.AddDays(-1);
                }

                if (IsThisMonth)
                {
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));
                }

                if (IsLastMonth)
                {
                    // The day before the first of this month is the last day of the previous
                    // month, for example 28 or 29 February when it is March.
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddDays(-1);
                }

                if (IsLast30Days)
                {
                    return DateTime.Now.Date.AddDays(-1);
                }

                return To;
            }
        }

        /// <summary>
        /// Returns midnight at the start of the last day of the given date's month, with no time of
        /// day kept.
        /// </summary>
        public DateTime GetLastDayOfMonth(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month));
        }
    }
}
