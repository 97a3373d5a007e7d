/*
 * Holds the criteria a search is built from: free-text and Guid parameters, an item type filter,
 * instrument and user lists, a date range, the folder selection, and service mode, GxP and other
 * flags. The constructor gives every collection an empty instance and sets the date range to the
 * current day. SearchParameter<T> keeps one criterion with its raw text and parsed values,
 * refreshed by UpdateValues.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public class SearchParameters
    {
        /// <summary>
        /// Get-only lists created once in the constructor; callers add and remove entries but
        /// cannot replace them.
        /// </summary>
        public IList<SearchParameter<string>> Parameters { get; }
        public IList<SearchParameter<Guid?>> ParameterGuids { get; }
        public IList<SearchItemType> TypeFilter { get; set; }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "We need to set whole collection at once from outside")]
        public ObservableCollection<Instrument> SearchInstrumentsList { get; set; }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "We need to set whole collection at once from outside")]
        public ObservableCollection<SolratoUser> SearchUsersList { get; set; }
        public bool SearchSolution { get; set; }
        public bool SearchDate { get; set; }
        public bool SearchUsers { get; set; }
        public bool SearchInstruments { get; set; }

        public bool IsServiceMode { get; set; }

        /// <summary>
        /// Defaults to BothNormalAndGxP, the enum's first member.
        /// </summary>
        public GxPItemsMode GxPItemsMode { get; set; }
        public bool IncludeSubfolders { get; set; }
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public IEnumerable<Guid> SelectedFolderIdentities { get; set; }
        public bool SearchAba { get; set; }
        public bool SearchCapture { get; set; }
        public bool SearchKinetic { get; set; }

        public SearchParameters()
        {
            TypeFilter = new List<SearchItemType>();
            SearchInstrumentsList = new ObservableCollection<Instrument>();
            SearchUsersList = new ObservableCollection<SolratoUser>();
            IncludeSubfolders = false;
            SearchUsers = false;
            var today = DateTimeOffset.Now.Date;
            FromDate = today;
            // Covers today from midnight local time to 23 hours, 59 minutes, 59 seconds and 99
            // milliseconds later; the DateTime results convert to DateTimeOffset with the local
            // offset.
            ToDate = today.Add(new TimeSpan(0, 23, 59, 59, 99));
            Parameters = new List<SearchParameter<string>>();
            ParameterGuids = new List<SearchParameter<Guid?>>();
        }

    }

    public class SearchParameter<T>
    {
        public bool UseOr { get; set; }
        /// <summary>
        /// Stays true until UpdateValues checks a parsed value.
        /// </summary>
        public bool IsValidSearchParameter { get; set; }  = true;
        public string Value { get; set; }
        public T SearchValue { get; set; }
        public List<T> SearchValues { get; }
        public SearchParameterType SearchParameterType { get; }


        public SearchParameter(bool useOr, string value, SearchParameterType type)
        {
            UseOr = useOr;
            Value = value;
            SearchParameterType = type;
            SearchValues = new List<T>();
        }

        /// <summary>
        /// Validity is judged only on the single parsed value; SearchValues is cleared and refilled
        /// in place, so references to the list stay current.
        /// </summary>
        public void UpdateValues((T Value, IList<T> Values) parseSearchString, Func<T, bool> isValid)
        {
            SearchValue = parseSearchString.Value;
            IsValidSearchParameter = isValid(SearchValue);
            SearchValues.Clear();
            SearchValues.AddRange(parseSearchString.Values);
        }
    }
}
