/*
 * Drives a text column filter, keeping an editable SearchString and IncludeNull separate from the
 * committed TextFilterSettings. OpenFilter copies the settings into the editable values, and
 * ApplyFilter copies them back, recomputes IsFilterApplied and raises OnFilterApplied. The
 * committed settings are also saved to and loaded from XML and summarised as text.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class FilterTextViewModel : PropertyChangedNotifier, IFilterContext
    {
        #region Public functions

        public delegate void FilterEventHandler(object sender, EventArgs e);
        public event FilterEventHandler OnFilterApplied;

        #endregion

        #region CTOR

        public FilterTextViewModel(TextFilterSettings textFilterSettings)
        {
            TextFilterSettings = textFilterSettings;
            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ApplyFilterCommand = new DelegateCommand(ApplyFilter);
            ClearSearchStringCommand =
                new DelegateCommand(ClearSearchString, CanClearSearchString);
            // A filter counts as applied when it has a search string or excludes null values; the
            // default of no string with nulls included matches every row.
            IsFilterApplied = !string.IsNullOrEmpty(TextFilterSettings.FilterString) || !TextFilterSettings.IncludeNull;
        }


        #endregion

        #region Variables

        private string _searchString;
        private bool _includeNull;
        private bool _isFilterApplied;

        #endregion

        #region Delegate commands

        public DelegateCommand OpenFilterCommand { get; }
        public DelegateCommand ApplyFilterCommand { get; }
        public DelegateCommand ClearSearchStringCommand { get; }

        #endregion

        #region Public properties

        public string SearchString
        {
            get => _searchString;
            set
            {
                _searchString = value;
                RaisePropertyChanged(() => SearchString);
                ClearSearchStringCommand?.RaiseCanExecuteChanged();
            }
        }

        public bool IncludeNull
        {
            get => _includeNull;
            set
            {
                _includeNull = value;
                RaisePropertyChanged(() => IncludeNull);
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
        /// These are the committed settings, which must not be null because the constructor and
        /// every command read them.
        /// </summary>
        public TextFilterSettings TextFilterSettings { get; set; }

        #endregion

        #region Private functions

        private void OpenFilter()
        {
            SearchString = TextFilterSettings.FilterString;
            IncludeNull = TextFilterSettings.IncludeNull;
        }

        private void ApplyFilter()
        {
            TextFilterSettings.FilterString = SearchString;
            TextFilterSettings.IncludeNull = IncludeNull;
            IsFilterApplied = !string.IsNullOrEmpty(TextFilterSettings.FilterString) || !TextFilterSettings.IncludeNull;
            OnFilterApplied?.Invoke(this, null);
        }

        /// <summary>
        /// Both null and an empty string count as nothing to clear.
        /// </summary>
        public bool CanClearSearchString()
        {
            return !string.IsNullOrEmpty(SearchString);
        }

        public void ClearSearchString()
        {
            // Sets an empty string, not null; only the editable value changes until the filter is
            // applied.
            SearchString = "";
        }

        /// <summary>
        /// Resets the committed settings and the editable IncludeNull so the filter matches
        /// everything, but leaves SearchString as it is and raises no event.
        /// </summary>
        public void ResetFilter()
        {
            TextFilterSettings.FilterString = null;
            IsFilterApplied = false;
            TextFilterSettings.IncludeNull = true;
            IncludeNull = true;
        }
        #endregion

        #region Save/load filter

        /// <summary>
        /// Writes nothing when the filter is not applied; otherwise it stores the committed
        /// settings, not the values being edited.
        /// </summary>
        public void AddXmlElement(XElement target, string title)
        {
            if (!IsFilterApplied)
            {
                return;
            }

            target.Add(new XElement(title,
                new XElement("SearchString", TextFilterSettings.FilterString),
                new XElement("IncludeNull", TextFilterSettings.IncludeNull)));
        }

        public void ReadFromXml(XElement element)
        {
            var searchStringElement = element.Element("SearchString");
            var includeNullElement = element.Element("IncludeNull");

            // A missing SearchString element gives null and a missing IncludeNull gives true, the
            // defaults; IncludeNull text that is not a boolean throws a FormatException.
            TextFilterSettings.FilterString = searchStringElement?.Value;
            TextFilterSettings.IncludeNull = includeNullElement != null
                                                 ? Convert.ToBoolean(includeNullElement.Value, CultureInfo.InvariantCulture)
                                                 : true;
            // Marks the filter applied whatever was read, even the defaults; the editable values
            // are not updated.
            IsFilterApplied = true;
        }


        /// <summary>
        /// Builds the text from the committed settings. For example, the string "abc" with nulls
        /// excluded gives containing "abc", excludes "N/A", and an applied filter with no string
        /// gives only the N/A part; an unapplied filter reads "All".
        /// </summary>
        public string GetFilterDescription()
        {
            if (IsFilterApplied)
            {
                string desc = "";
                if (!string.IsNullOrEmpty(TextFilterSettings.FilterString))
                {
                    desc = "containing \"" + TextFilterSettings.FilterString + "\"";
                }

                if (TextFilterSettings.IncludeNull)
                {
                    desc += string.IsNullOrEmpty(desc) ? "includes \"N/A\"" : ", includes \"N/A\"";
                }
                else
                {
                    desc += string.IsNullOrEmpty(desc) ? "excludes \"N/A\"" : ", excludes \"N/A\"";
                }
                return desc;
            }

            return "All";
        }
        #endregion
    }
}
