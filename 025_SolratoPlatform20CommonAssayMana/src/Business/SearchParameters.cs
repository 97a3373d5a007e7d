/*
 * Holds search criteria: the search text, item-type filters, instrument and user lists, the fields
 * to search, a date range, folder selection and mode flags. The constructor starts with empty
 * collections, subfolders and user search off, and a date range that starts and ends at today's
 * midnight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public class SearchParameters
    {
        public string SearchString { get; set; }

        /// <summary>
        /// Get-only and created in the constructor, so callers change its contents and cannot
        /// replace the list.
        /// </summary>
        public IList<SearchItemType> TypeFilter { get; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "We need to set whole collection at once from outside")]
        public ObservableCollection<Instrument> SearchInstrumentsList { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "We need to set whole collection at once from outside")]
        public ObservableCollection<SolratoUser> SearchUsersList { get; set; }

        public bool SearchLigand { get; set; }
        public bool SearchSolution { get; set; }
        public bool SearchDescription { get; set; }
        public bool SearchDate { get; set; }
        public bool SearchUsers { get; set; }
        public bool SearchInstruments { get; set; }

        public bool IsServiceMode { get; set; }

        public GxPItemsMode GxPItemsMode { get; set; }

        public bool IncludeSubfolders { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public IEnumerable<Guid> SelectedFolderIdentities { get; set; }
        public bool SearchAba { get; set; }
        public bool SearchCapture { get; set; }

        public bool SearchKinetic { get; set; }
        public bool SearchPublishedProcedure { get; set; }
       

        /// <summary>
        /// Both dates come from one DateTime.Today read, so they are always equal at construction,
        /// even across midnight.
        /// </summary>
        public SearchParameters()
        {
            TypeFilter = new List<SearchItemType>();
            SearchInstrumentsList = new ObservableCollection<Instrument>();
            SearchUsersList = new ObservableCollection<SolratoUser>();

            // These two assignments repeat the bool default of false.
            IncludeSubfolders = false;
            SearchUsers = false;

            FromDate = DateTime.Today;
            ToDate = FromDate;
        }
    }
}
