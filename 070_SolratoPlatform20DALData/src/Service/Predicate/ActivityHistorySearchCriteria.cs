/*
 * Builds a filter over ActivityHistory records for an activity-history search. Each run category
 * has its own BooleanFilterCriteria, and the Is...Included properties read and write that
 * criterion's Selected flag. Setting InstrumentId switches the instrument criterion, and the date
 * criterion takes a DoubleDate pair as a second parameter. BuildExpression joins the category
 * criteria with | and combines that group with the instrument and date criteria using &, so
 * callers set flags, InstrumentId and dates before calling it. DoubleDate is the From/To pair
 * handed to the date predicate, with value equality over both ends.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActivityHistorySearchCriteria
    {
        public BooleanFilterCriteria<ActivityHistory> ToolDriverCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolDriverServiceModeCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ChipDockCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> MethodBuilderCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ImmobilizationCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> InstrumentCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolDesorbCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolSanitizeCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolNormalizeCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolChangeAllCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolSystemCheckCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolShutdownCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolWaitCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolBufferConfigurationCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolSetAnalysisTemperatureCriteria { get; }
        public BooleanFilterCriteria<ActivityHistory> ToolSetTrayTemperatureCriteria { get; }
        /// <summary>
        /// Two-parameter criterion: the record plus a DoubleDate range supplied separately, checked
        /// against StartDate by the expression assembled in the constructor.
        /// </summary>
        public SingleDataPointFilterCriteria<ActivityHistory, DoubleDate> DateCriteria { get; }

        private int? _instrumentId;
        public int? InstrumentId 
        {
            get => _instrumentId;
            // A non-null id such as 7 selects InstrumentCriteria, and null deselects it, so the id
            // and the flag always change together.
            set
            {
                _instrumentId = value;
                InstrumentCriteria.Selected = _instrumentId != null;
            }
        }

        /// <summary>
        /// Each Is...Included property passes straight through to one criterion's Selected flag and
        /// keeps no state of its own.
        /// </summary>
        public bool IsMethodIncluded
        {
            get => MethodBuilderCriteria.Selected;
            set => MethodBuilderCriteria.Selected = value;
        }

        public bool IsImmobilizationIncluded
        {
            get => ImmobilizationCriteria.Selected;
            set => ImmobilizationCriteria.Selected = value;
        }

        public bool IsToolDesorbIncluded
        {
            get => ToolDesorbCriteria.Selected;
            set => ToolDesorbCriteria.Selected = value;
        }

        public bool IsToolSanitizeIncluded
        {
            get => ToolSanitizeCriteria.Selected;
            set => ToolSanitizeCriteria.Selected = value;
        }

        public bool IsToolNormalizeIncluded
        {
            get => ToolNormalizeCriteria.Selected;
            set => ToolNormalizeCriteria.Selected = value;
        }

        public bool IsToolChangeAllIncluded
        {
            get => ToolChangeAllCriteria.Selected;
            set => ToolChangeAllCriteria.Selected = value;
        }

        public bool IsToolSystemCheckIncluded
        {
            get => ToolSystemCheckCriteria.Selected;
            set => ToolSystemCheckCriteria.Selected = value;
        }

        public bool IsToolShutdownIncluded
        {
            get => ToolShutdownCriteria.Selected;
            set => ToolShutdownCriteria.Selected = value;
        }

        public bool IsToolWaitIncluded
        {
            get => ToolWaitCriteria.Selected;
            set => ToolWaitCriteria.Selected = value;
        }

        public bool IsToolBufferConfigurationIncluded
        {
            get => ToolBufferConfigurationCriteria.Selected;
            set => ToolBufferConfigurationCriteria.Selected = value;
        }

        public bool IsToolSetAnalysisTemperatureIncluded
        {
            get => ToolSetAnalysisTemperatureCriteria.Selected;
            set => ToolSetAnalysisTemperatureCriteria.Selected = value;
        }

        public bool IsToolSetTrayTemperatureIncluded
        {
            get => ToolSetTrayTemperatureCriteria.Selected;
            set => ToolSetTrayTemperatureCriteria.Selected = value;
        }

        public bool IsChipDockIncluded
        {
            get => ChipDockCriteria.Selected;
            set => ChipDockCriteria.Selected = value;
        }

        /// <summary>
        /// Maps to the service-mode criterion, which spans several applications, not to a single
        /// tool run type.
        /// </summary>
        public bool IsServiceToolsIncluded
        {
            get => ToolDriverServiceModeCriteria.Selected;
            set => ToolDriverServiceModeCriteria.Selected = value;
        }

        public bool IsDateSearchIncluded
        {
            get => DateCriteria.Selected;
            set => DateCriteria.Selected = value;
        }

        /// <summary>
        /// Both default to today's date in the constructor. The date criterion's expression takes
        /// its range from a DoubleDate argument instead of reading these.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public ActivityHistorySearchCriteria()
        {
            #region Tool Criterias
            // Only Application is checked, so any ToolDriver run matches whatever its TypeOfRun or
            // service mode.
            ToolDriverCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver", false);

            // Most tool criteria require ServiceModeRequired to be false, so service-mode runs of
            // the same type fall to ToolDriverServiceModeCriteria instead.
            ToolDesorbCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Desorb112" &&
                     s.RunType.ServiceModeRequired == false);

            ToolSanitizeCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Sanitize112" &&
                     s.RunType.ServiceModeRequired == false);

            // Normalize has no service-mode condition and matches in both modes. The service-mode
            // criterion excludes Normalize and Shutdown112, so such runs are claimed here.
            ToolNormalizeCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Normalize");

            ToolChangeAllCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "ChangeAll112" &&
                     s.RunType.ServiceModeRequired == false);

            ToolSystemCheckCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "SystemCheck112" &&
                     s.RunType.ServiceModeRequired == false);
            
            ToolShutdownCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Shutdown112");

            ToolWaitCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Wait" &&
                     s.RunType.ServiceModeRequired == false);

            ToolBufferConfigurationCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "BufferConfig" &&
                     s.RunType.ServiceModeRequired == false);

            // The two temperature criteria match on Application alone, with no TypeOfRun check,
            // and still exclude service-mode runs.
            ToolSetAnalysisTemperatureCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "SetAnalysisTemperature" && s.RunType.ServiceModeRequired == false);

            ToolSetTrayTemperatureCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "SetTrayTemperature" && s.RunType.ServiceModeRequired == false);

            #endregion

            // One flag covers both dock and undock runs.
            ChipDockCriteria = new BooleanFilterCriteria<ActivityHistory>(
                s => s.RunType.Application == "UndockChip" || s.RunType.Application == "DockChip");

            // && binds tighter than ||, so this reads as (ToolDriver, Mdl or Griffin, in service
            // mode, and neither Shutdown112 nor Normalize) or (a ToolDriver Refresh112 run). The
            // Refresh112 branch ignores ServiceModeRequired. Example: Mdl, service mode true,
            // TypeOfRun Normalize fails the first branch and is not ToolDriver, so it is excluded.
            ToolDriverServiceModeCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                (s.RunType.Application == "ToolDriver" || s.RunType.Application == "Mdl" ||
                s.RunType.Application == "Griffin") && s.RunType.ServiceModeRequired &&
                s.RunType.TypeOfRun != "Shutdown112" && s.RunType.TypeOfRun != "Normalize" ||
                s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "Refresh112");

            MethodBuilderCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.RunType.Application == "MethodBuilder");

            ImmobilizationCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.RunType.Application == "Immobilization");

            // The lambda captures this object and reads InstrumentId, so later changes to the
            // property change the compared id rather than a value copied here.
            InstrumentCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.Instrument.InstrumentId == InstrumentId, true);

            #region Date Criteria

            // The date predicate is assembled from expression nodes with two parameters, the
            // record and a DoubleDate, so the range is bound apart from the record. Members are
            // looked up by name. If one is renamed, the lookup returns null and the Expression
            // factory throws while this constructor runs.
            ParameterExpression p1 = Expression.Parameter(typeof(ActivityHistory), "activityHistory");
            ParameterExpression p2 = Expression.Parameter(typeof(DoubleDate), "doubleDate");

            // Lower bound: From.Date drops the time of day and is converted back to
            // DateTimeOffset, so a From at 15:30 still admits records from midnight that day, and
            // >= includes midnight itself.
            Expression startDateIsGreaterThanFromDate = Expression.GreaterThanOrEqual(
                Expression.Property(p1, typeof(ActivityHistory).GetProperty("StartDate")),
                Expression.Convert(Expression.Property(Expression.Property(p2, typeof(DoubleDate).
                    GetProperty("From")), typeof(DateTimeOffset).GetProperty("Date")), typeof(DateTimeOffset)));
            // To is also cut to midnight and moved to the next day, so with an exclusive < the
            // whole To day is included; From equal to To keeps that single day.
            Expression startDateIsLessThanToDate = Expression.LessThan(
                Expression.Property(p1, typeof(ActivityHistory).GetProperty("StartDate")),
                Expression.Convert(Expression.Call(Expression.Property(Expression.Property(p2, typeof(DoubleDate).
                    GetProperty("To")), typeof(DateTimeOffset).GetProperty("Date")),
                    typeof(DateTime).GetMethod("AddDays", new[] { typeof(double) }), Expression.Constant(1d)),
                    typeof(DateTimeOffset)));

            // AndAlso joins the two bounds, so a record must satisfy both.
            Expression<Func<ActivityHistory, DoubleDate, bool>> p1AndP2FilterExpression =
                Expression.Lambda<Func<ActivityHistory, DoubleDate, bool>>(
                    Expression.AndAlso(startDateIsGreaterThanFromDate, startDateIsLessThanToDate),
                    p1, p2);

            DateCriteria = new SingleDataPointFilterCriteria<ActivityHistory, DoubleDate>(p1AndP2FilterExpression, true);

            #endregion

            // Both ends start at today's date, giving a one-day range until a caller changes them.
            FromDate = DateTime.Today;
            ToDate = FromDate;
        }

        /// <summary>
        /// The fourteen category criteria are joined with | inside the parentheses, and that group
        /// is then combined with InstrumentCriteria and DateCriteria. The parentheses matter
        /// because &amp; binds tighter than |. ToolDriverCriteria is not part of this expression.
        /// </summary>
        public PredicateExpression<ActivityHistory> BuildExpression()
        {
            return (ToolDesorbCriteria | ToolSanitizeCriteria | ToolNormalizeCriteria | ToolChangeAllCriteria |
                   ToolSystemCheckCriteria | ToolShutdownCriteria | ToolWaitCriteria | ToolBufferConfigurationCriteria | 
                   ToolSetAnalysisTemperatureCriteria | ToolSetTrayTemperatureCriteria |
                   ToolDriverServiceModeCriteria | ChipDockCriteria | MethodBuilderCriteria | ImmobilizationCriteria) & InstrumentCriteria & DateCriteria;
        }
    }

    /// <summary>
    /// Value pair for a date range, passed as the second argument of date criteria. Those
    /// expressions read only the Date part of each end.
    /// </summary>
    public struct DoubleDate : IEquatable<DoubleDate>
    {
        public DoubleDate(DateTimeOffset from, DateTimeOffset to)
        {
            From = from;
            To = to;
        }

        public DateTimeOffset From { get; }
        public DateTimeOffset To { get; }

        /// <summary>
        /// DateTimeOffset.Equals compares instants, so ends that name the same moment with
        /// different offsets are equal.
        /// </summary>
        public bool Equals(DoubleDate other)
        {
            return From.Equals(other.From) && To.Equals(other.To);
        }

        /// <summary>
        /// Returns false for null or any object that is not a DoubleDate.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is DoubleDate && Equals((DoubleDate)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing.
            // DateTimeOffset hashes by instant, which matches Equals.
            unchecked
            {
                var hashCode = -1781160927;
                hashCode = hashCode * -1521134295 + From.GetHashCode();
                hashCode = hashCode * -1521134295 + To.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(DoubleDate date1, DoubleDate date2)
        {
            return date1.Equals(date2);
        }

        public static bool operator !=(DoubleDate date1, DoubleDate date2)
        {
            return !(date1 == date2);
        }
    }
}
