/*
 * Holds a date range that starts at the week before today and ends today, and keeps Dates filled
 * with the days that lie strictly between the two ends. Each change to FromDate or ToDate raises
 * its own notification and then rebuilds Dates, which raises a notification for Dates too.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.FromToDataPicker;

/// <summary>
/// View model for view containing two date pickers
/// </summary>
public class FromToDatePickerViewModel : PropertyChangedNotifier
{
    private DateTime _fromDate = DateTime.Today.AddDays(-7);
    private DateTime _toDate = DateTime.Today;

    public HashSet<DateTime> Dates { get; } = new();

    public FromToDatePickerViewModel()
    {
        SetDates();
    }
    
    /// <summary>
    /// Gets or sets the from date.
    /// </summary>
    public DateTime FromDate
    {
        get => _fromDate;
        set
        {
            if (_fromDate == value)
            {
                return;
            }

            _fromDate = value;
            RaisePropertyChanged(() => FromDate);
            SetDates();
        }
    }

    public DateTime ToDate
    {
        get => _toDate;
        set
        {
            if (_toDate == value)
            {
                return;
            }

            _toDate = value;
            RaisePropertyChanged(() => ToDate);
            SetDates();
        }
    }

    [SuppressMessage("Performance", "CA1822:Mark members as static", Justification="View binding requires member property")]
    public DateTime Today
    {
        get => DateTime.Today;
        // Assignments are ignored; the getter always yields the current date.
        set  { }
    }

    private void SetDates()
    {
        Dates.Clear();
        // Both ends are excluded: with the default range of today minus seven to today, Dates
        // holds the six days from today minus six to yesterday. If ToDate is not after FromDate
        // plus one day the set stays empty.
        for (DateTime from = FromDate.AddDays(1); from < ToDate; from = from.AddDays(1))
        {
            Dates.Add(from);
        }

        RaisePropertyChanged(() => Dates);
    }
}
