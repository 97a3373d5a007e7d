/*
 * Drives a date-range column filter that keeps two copies of its state: the editable FromDate,
 * ToDate and five preset flags that the popup binds to, and the committed DateRange in Range.
 * OpenFilter copies Range into the editable values. ApplyFilter copies them back, updates
 * IsFilterApplied and raises OnFilterApplied, while ClearDateSelection only touches the editable
 * values. Choosing a preset fills the shown dates from the range's ActualFrom and ActualTo, and
 * setting a date clears every preset. The committed range is also saved to and restored from XML
 * and summarised as text.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class FilterDateTimeViewModel : PropertyChangedNotifier, IFilterContext
    {
        #region Public functions

        public delegate void FilterEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only at the end of ApplyFilter, with null event arguments; ResetFilter and
        /// ReadFromXml do not raise it.
        /// </summary>
        public event FilterEventHandler OnFilterApplied;

        #endregion

        #region CTOR

        /// <summary>
        /// The range must not be null, since HasValue is read at once; a range that already holds a
        /// value starts the filter as applied.
        /// </summary>
        public FilterDateTimeViewModel(DateRange range)
        {
            Range = range;
            ClearDateSelectionCommand =
                new DelegateCommand(ClearDateSelection, CanExecuteClearDateSelection);
            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ApplyFilterCommand = new DelegateCommand(ApplyFilter);
            IsFilterApplied = Range.HasValue;
        }

        #endregion
        #region Variables

        ListSortDirection? _dateSortOrder = ListSortDirection.Descending;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        private bool _isToday;
        private bool _isLastSevenDays;
        private bool _isThisMonth;
        private bool _isLastMonth;
        private bool _isLast30Days;
        private bool _isFilterApplied;

        #endregion

        #region Delegate commands

        public DelegateCommand ClearDateSelectionCommand { get; }
        public DelegateCommand OpenFilterCommand { get; }
        public DelegateCommand ApplyFilterCommand { get; }

        #endregion

        #region Public properties

        public DateTime? FromDate
        {
            get => _fromDate;
            set
            {
                _fromDate = value;
                // Only a non-null date clears the presets, so emptying a date box keeps a chosen
                // preset.
                if (value != null)
                {
                    IsToday = false;
                    IsLastSevenDays = false;
                    IsThisMonth = false;
                    IsLastMonth = false;
                    IsLast30Days = false;
                }
                RaisePropertyChanged(() => FromDate);
                // Each date and preset setter refreshes the clear command, so its enabled state
                // follows CanExecuteClearDateSelection.
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime? ToDate
        {
            get => _toDate;
            set
            {
                _toDate = value;
                if (value != null)
                {
                    IsToday = false;
                    IsLastSevenDays = false;
                    IsThisMonth = false;
                    IsLastMonth = false;
                    IsLast30Days = false;
                }
                RaisePropertyChanged(() => ToDate);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsToday
        {
            get => _isToday;
            set
            {
                _isToday = value;
                // Turning a preset on shows its computed dates; turning it off leaves the shown
                // dates as they were.
                if (value)
                {
                    UpdateDateRangeUi(new DateRange { IsToday = true });                    
                }
                RaisePropertyChanged(() => IsToday);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLastSevenDays
        {
            get => _isLastSevenDays;
            set
            {
                _isLastSevenDays = value;
                if (value)
                {
                    UpdateDateRangeUi(new DateRange { IsLastSevenDays = true });
                }
                RaisePropertyChanged(() => IsLastSevenDays);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsThisMonth
        {
            get => _isThisMonth;
            set
            {
                _isThisMonth = value;
                if (value)
                {
                    UpdateDateRangeUi(new DateRange { IsThisMonth = true });
                }
                RaisePropertyChanged(() => IsThisMonth);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLastMonth
        {
            get => _isLastMonth;
            set
            {
                _isLastMonth = value;
                if (value)
                {
                    UpdateDateRangeUi(new DateRange { IsLastMonth = true });
                }
                RaisePropertyChanged(() => IsLastMonth);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLast30Days
        {
            get => _isLast30Days;
            set
            {
                _isLast30Days = value;
                if (value)
                {
                    UpdateDateRangeUi(new DateRange { IsLast30Days = true });
                }
                RaisePropertyChanged(() => IsLast30Days);
                ClearDateSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsFilterApplied
        {
            get => _isFilterApplied;
            set
            {
                if (_isFilterApplied != value)
                {
                    _isFilterApplied = value;
                    RaisePropertyChanged(() => IsFilterApplied);
                }
            }
        }
        /// <summary>
        /// The committed range is changed in place by ApplyFilter, ResetFilter and ReadFromXml, and
        /// the reference itself must stay non-null.
        /// </summary>
        public DateRange Range { get; set; }

        public ListSortDirection? DateSortOrder
        {
            get => _dateSortOrder;
            set
            {
                if (_dateSortOrder == value) return;
                _dateSortOrder = value;
                RaisePropertyChanged(() => DateSortOrder);                
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Writes the backing fields directly rather than going through FromDate and ToDate,
        /// because those setters would clear the preset that called this method. Both dates are
        /// replaced, so a null ActualFrom or ActualTo blanks that box.
        /// </summary>
        public void UpdateDateRangeUi(DateRange range)
        {
            _fromDate = range.ActualFrom;
            _toDate = range.ActualTo;

            RaisePropertyChanged(() => ToDate);
            RaisePropertyChanged(() => FromDate);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Order matters: the dates are set first, because a non-null date clears every preset. The
        /// presets come afterwards, so a committed preset wins and replaces the dates with its
        /// computed ones.
        /// </summary>
        private void OpenFilter()
        {
            FromDate = Range.From;
            ToDate = Range.To;
            IsToday = Range.IsToday;
            IsLastSevenDays = Range.IsLastSevenDays;
            IsThisMonth = Range.IsThisMonth;
            IsLastMonth = Range.IsLastMonth;
            IsLast30Days = Range.IsLast30Days;
        }

        /// <summary>
        /// Dates are copied along with the flags, so with a preset on, the committed From and To
        /// also receive the dates shown for it.
        /// </summary>
        private void ApplyFilter()
        {
            Range.From = FromDate;
            Range.To = ToDate;
            Range.IsToday = IsToday;
            Range.IsLastSevenDays = IsLastSevenDays;
            Range.IsThisMonth = IsThisMonth;
            Range.IsLastMonth = IsLastMonth;
            Range.IsLast30Days = IsLast30Days;
            IsFilterApplied = Range.HasValue;
            OnFilterApplied?.Invoke(this, null);
        }

        /// <summary>
        /// Clears only the committed range and IsFilterApplied. The editable values stay as they
        /// are until OpenFilter runs again, and no event is raised.
        /// </summary>
        public void ResetFilter()
        {
            Range.From = null;
            Range.To = null;
            Range.IsToday = false;
            Range.IsLastSevenDays = false;
            Range.IsThisMonth = false;
            Range.IsLastMonth = false;
            Range.IsLast30Days = false;
            IsFilterApplied = false;
        }

        /// <summary>
        /// True when any date or preset is set, so the clear command is disabled only when there is
        /// nothing to clear.
        /// </summary>
        private bool CanExecuteClearDateSelection()
        {
            return FromDate != null || ToDate != null || IsToday || IsLastSevenDays || IsThisMonth || IsLastMonth 
                || IsLast30Days;
        }

        private void ClearDateSelection()
        {
            FromDate = null;
            ToDate = null;
            IsToday = false;
            IsLastSevenDays = false;
            IsThisMonth = false;
            IsLastMonth = false;
            IsLast30Days = false;
        }

        #endregion

        #region Save/load filter

        /// <summary>
        /// Writes nothing when the filter is not applied; otherwise it stores the committed range,
        /// not the values being edited.
        /// </summary>
        public void AddXmlElement(XElement target, string title)
        {
            if (!IsFilterApplied)
            {
                return;
            }

            AddXmlElement(target, title, Range);
        }

        /// <summary>
        /// Writes all seven children under the given title. A null date becomes an empty element,
        /// and LINQ to XML writes dates and booleans in XML Schema form, which the
        /// invariant-culture parsing in ReadFromXml reads back.
        /// </summary>
        public static void AddXmlElement(XElement target, string title, DateRange data)
        {
            target.Add(new XElement(title,
                new XElement("FromDate", data.From),
                new XElement("ToDate", data.To),
                new XElement("IsToday", data.IsToday),
                new XElement("IsLastSevenDays", data.IsLastSevenDays),
                new XElement("IsThisMonth", data.IsThisMonth),
                new XElement("IsLastMonth", data.IsLastMonth),
                new XElement("IsLast30Days", data.IsLast30Days)));
        }

        /// <summary>
        /// A missing element reads as false; text that is not a boolean throws a FormatException.
        /// </summary>
        private static bool ReadBooleanOrFalseOnNull(XElement element)
        {
            return element?.Value != null && Convert.ToBoolean(element.Value, CultureInfo.CurrentCulture);
        }

        public void ReadFromXml(XElement element)
        {
            var fromElement = element.Element("FromDate");
            var toElement = element.Element("ToDate");
            var isTodayElement = element.Element("IsToday");
            var isLastSevenDaysElement = element.Element("IsLastSevenDays");
            var isThisMonthElement = element.Element("IsThisMonth");
            var isLastMonthElement = element.Element("IsLastMonth");
            var isLast30DaysElement = element.Element("IsLast30Days");

            // The committed range is cleared first so that no value from an earlier filter
            // survives the load.
            ResetFilter();
            // Presets are checked in a fixed order and the first true one wins. Stored dates are
            // read only when no preset is true, since a preset's dates come from ActualFrom and
            // ActualTo.
            if (ReadBooleanOrFalseOnNull(isTodayElement))
            {
                Range.IsToday = true;
            }
            else if (ReadBooleanOrFalseOnNull(isLastSevenDaysElement))
            {
                Range.IsLastSevenDays = true;
            }
            else if (ReadBooleanOrFalseOnNull(isThisMonthElement))
            {
                Range.IsThisMonth = true;
            }
            else if (ReadBooleanOrFalseOnNull(isLastMonthElement))
            {
                Range.IsLastMonth = true;
            }
            else if (ReadBooleanOrFalseOnNull(isLast30DaysElement))
            {
                Range.IsLast30Days = true;
            }
            else
            {
                // An empty element, as written for a null date, leaves that end of the range open.
                if (!string.IsNullOrEmpty(fromElement?.Value))
                {
                    Range.From = Convert.ToDateTime(fromElement.Value, CultureInfo.InvariantCulture);
                }

                if (!string.IsNullOrEmpty(toElement?.Value))
                {
                    Range.To = Convert.ToDateTime(toElement.Value, CultureInfo.InvariantCulture);
                }

            }
           
            // Marks the filter as applied whatever the element held, even when every value was
            // empty or false; the editable values are not updated here.
            IsFilterApplied = true;
        }

        /// <summary>
        /// Shows the computed start and end in the culture's short date pattern, leaving a side
        /// empty for an open end. A range with only an end reads " - " followed by that date, and
        /// an unapplied filter reads "All".
        /// </summary>
        public string GetFilterDescription()
        {
            return IsFilterApplied ? (Range.ActualFrom?.ToString("d", CultureInfo.CurrentCulture) ?? "") + " - " + (Range.ActualTo?.ToString("d", CultureInfo.CurrentCulture) ?? "") : "All";
        }

        #endregion
    }
}
