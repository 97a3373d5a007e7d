/*
 * Holds the state of an assay search panel and turns it into a SearchParameters object that the
 * AssayManager runs. Most check boxes read and write that shared SearchParameters instance
 * directly. The search text and the description, ligand and published procedure flags live in
 * fields and only become text parameters when Search runs. The item-type setters refuse to remove
 * the last type from the filter. They also keep the dependent flags for instruments, service mode
 * and published procedure in step. Search marks the search active, gathers folder ids and text
 * parameters, calls PerformSearch and then asks the ISearchCallback owner to add the results,
 * while ResetSearchCommand removes them and deactivates the search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class SearchViewModel : PropertyChangedNotifier
    {
        private readonly AssayManager _assayManager;
        /// <summary>
        /// Created in the constructor and reused by every search, so the panel's check boxes and
        /// the parameters handed to PerformSearch are the same state.
        /// </summary>
        private readonly SearchParameters _searchParameters;
        private string _searchString;
        private bool _searchLigand;
        private bool _searchDescription;
        private bool _searchPublishedProcedure;
        private bool _isSearchActive;
        /// <summary>
        /// Only used by the SearchRunsOrEvaluations setter to detect a change; that property's
        /// getter reads the type filter instead.
        /// </summary>
        private bool _searchRunsOrEvaluations;
        private readonly ISearchCallback _searchCallback;
        private FolderViewModel _selectedFolder;
        private readonly ObservableCollection<Instrument> _selectedInstruments = new ObservableCollection<Instrument>();
        private readonly ObservableCollection<SolratoUser> _selectedUsers = new ObservableCollection<SolratoUser>();
        private ICommand _searchCommand;
        /// <summary>
        /// Kept as DelegateCommand so IsSearchActive can call RaiseCanExecuteChanged on it; it
        /// stays null until ResetSearchCommand is first read.
        /// </summary>
        private DelegateCommand _resetSearchCommand;
        private List<Instrument> _instruments;
        private bool _showInstrumentList;
        private List<SolratoUser> _users;
        private bool _isServiceMode;
        private bool _isServiceModeAndSearchRunsOrEvaluations;
        private bool _isGxP;

        public FolderViewModel SelectedFolder
        {
            get { return _selectedFolder; }
            set
            {
                // Null to null, or the same instance again, returns here without any effect.
                if (_selectedFolder == value) return;
                // A null folder on either side counts as a null Id, so moving from no folder to a
                // folder counts as a change.
                var idChanged = _selectedFolder?.Id != value?.Id;
                _selectedFolder = value;
                // The search reruns only while it is active, subfolders are included and the Id
                // really changed; swapping in another view model with the same Id just stores it.
                // No change notification is raised for this property.
                if (IsSearchActive && IncludeSubfolders && idChanged)
                {
                    Search();
                }
            }
        }

        public bool IsSearchActive
        {
            get { return _isSearchActive; }
            set
            {
                // Clearing the text must come first. The SearchString setter switches the search
                // on, and the check below then switches it back off, so the flag ends false.
                if (!value)
                    SearchString = string.Empty;

                if (_isSearchActive != value)
                {
                    _isSearchActive = value;
                    // The owner shows or hides the results tab, and the reset command's
                    // availability follows the flag; the null check covers a command not created
                    // yet.
                    _searchCallback.ShowSearchTab(value);
                    _resetSearchCommand?.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => IsSearchActive);
                }
            }
        }

        public string SearchString
        {
            get { return _searchString; }
            set
            {
                if (_searchString == value) return;

                _searchString = value;
                // Any edit of the text, including clearing it, switches the search on, but it does
                // not run the search.
                IsSearchActive = true;
                RaisePropertyChanged(() => SearchString);
                RaisePropertyChanged(() => SearchRunsOrEvaluations);
            }
        }

        /// <summary>
        /// Created on first read; executing it runs Search with whatever the panel holds at that
        /// moment.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand(Search));

        public ICommand ResetSearchCommand =>
            _resetSearchCommand ?? (_resetSearchCommand = new DelegateCommand(ExecuteResetSearch, CanExecuteResetSearch));

        /// <summary>
        /// Reset is offered only while a search is active; IsSearchActive raises CanExecuteChanged
        /// whenever that flips.
        /// </summary>
        private bool CanExecuteResetSearch()
        {
            return IsSearchActive;
        }

        private void ExecuteResetSearch()
        {
            // Results are removed first. Clearing the text then turns the search on again, which
            // is why the flag is set back to false last.
            _searchCallback.RemoveSearchResults();
            SearchString = string.Empty;
            IsSearchActive = false;
        }

        public bool SearchMethods
        {
            // Each item-type flag is membership of its type in the shared TypeFilter.
            get { return _searchParameters.TypeFilter.Contains(SearchItemType.Method); }
            set
            {
                if (_searchParameters.TypeFilter.Contains(SearchItemType.Method) == value) return;

                if (value)
                {
                    _searchParameters.TypeFilter.Add(SearchItemType.Method);
                }
                else
                {
                    // Removing the only remaining type is refused without a change notification.
                    // With a filter of {Method}, unticking Methods leaves it as {Method}.
                    if (_searchParameters.TypeFilter.Count == 1) return;
                    _searchParameters.TypeFilter.Remove(SearchItemType.Method);
                    // After a removal, description, ligand and solution searching are switched off
                    // if neither runs nor evaluations remain in the filter.
                    HandleLigandSolutionNotebook();
                }

                RaisePropertyChanged(() => SearchMethods);
            }
        }

        public bool IsSearchMethodsVisible
        {
            // Hidden in the GxpOnly and GxpAndTools modes, visible in every other mode.
            get { return _searchParameters.GxPItemsMode != GxPItemsMode.GxpOnly && !(_searchParameters.GxPItemsMode == GxPItemsMode.GxpAndTools); }
        }

        public bool SearchRuns
        {
            get { return _searchParameters.TypeFilter.Contains(SearchItemType.Run); }
            set
            {
                if (_searchParameters.TypeFilter.Contains(SearchItemType.Run) == value) return;

                if (value)
                {
                    _searchParameters.TypeFilter.Add(SearchItemType.Run);
                }
                else
                {
                    // With a filter of {Run, Method}, unticking Runs leaves {Method}, and the call
                    // below then clears the description, ligand and solution flags.
                    if (_searchParameters.TypeFilter.Count == 1) return;
                    _searchParameters.TypeFilter.Remove(SearchItemType.Run);
                    HandleLigandSolutionNotebook();
                }

                // Both flags are recomputed from the new value and its partner. For example, with
                // {Run, Evaluation}, unticking Runs leaves Evaluations, so runs-or-evaluations
                // stays true.
                IsServiceModeAndSearchRunsOrEvaluations = (value || SearchEvaluations) && IsServiceMode;
                SearchRunsOrEvaluations = value || SearchEvaluations;
                RaisePropertyChanged(() => SearchRuns);
                // CanSearchForPublishedProcedure depends on runs or evaluations, so its change is
                // announced here too.
                RaisePropertyChanged(() => CanSearchForPublishedProcedure);
            }
        }

        public bool SearchEvaluations
        {
            get { return _searchParameters.TypeFilter.Contains(SearchItemType.Evaluation); }
            set
            {
                if (_searchParameters.TypeFilter.Contains(SearchItemType.Evaluation) == value) return;

                if (value)
                {
                    _searchParameters.TypeFilter.Add(SearchItemType.Evaluation);
                }
                else
                {
                    if (_searchParameters.TypeFilter.Count == 1) return;
                    _searchParameters.TypeFilter.Remove(SearchItemType.Evaluation);
                    HandleLigandSolutionNotebook();
                }

                // Mirrors SearchRuns with the roles of runs and evaluations swapped.
                IsServiceModeAndSearchRunsOrEvaluations = (value || SearchRuns) && IsServiceMode;
                SearchRunsOrEvaluations = value || SearchRuns;
                RaisePropertyChanged(() => SearchEvaluations);
                RaisePropertyChanged(() => CanSearchForPublishedProcedure);
            }
        }


        public bool SearchEvaluationMethods
        {
            // Same add and remove rules as SearchMethods, applied to the EvaluationMethod type.
            get { return _searchParameters.TypeFilter.Contains(SearchItemType.EvaluationMethod); }
            set
            {
                if (_searchParameters.TypeFilter.Contains(SearchItemType.EvaluationMethod) == value) return;

                if (value)
                {
                    _searchParameters.TypeFilter.Add(SearchItemType.EvaluationMethod);
                }
                else
                {
                    if (_searchParameters.TypeFilter.Count == 1) return;
                    _searchParameters.TypeFilter.Remove(SearchItemType.EvaluationMethod);
                    HandleLigandSolutionNotebook();
                }

                RaisePropertyChanged(() => SearchEvaluationMethods);
            }
        }

        public bool IsSearchEvaluationMethodsVisible
        {
            get { return IsSearchMethodsVisible; }
        }

        public bool SearchRunsOrEvaluations
        {
            // Derived from the filter on every read; the setter only compares against its cached
            // field to decide whether to refresh ShowInstrumentList and notify.
            get { return _searchParameters.TypeFilter.Contains(SearchItemType.Run) || _searchParameters.TypeFilter.Contains(SearchItemType.Evaluation); }
            set
            {
                if (_searchRunsOrEvaluations == value) return;

                _searchRunsOrEvaluations = value;
                // The instrument list is shown only when instruments are searched and runs or
                // evaluations are in the filter.
                ShowInstrumentList = value && SearchInstruments;
                RaisePropertyChanged(() => SearchRunsOrEvaluations);
            }
        }

        public bool SearchLigand
        {
            get { return _searchLigand; }
            set
            {
                if (_searchLigand == value) return;

                _searchLigand = value;
                RaisePropertyChanged(() => SearchLigand);
            }
        }

        public bool SearchSolution
        {
            get { return _searchParameters.SearchSolution; }
            set
            {
                if (_searchParameters.SearchSolution == value) return;

                // Kept in the shared parameters, and Search also turns it into a text parameter
                // when it is true.
                _searchParameters.SearchSolution = value;
                RaisePropertyChanged(() => SearchSolution);
            }
        }

        public bool SearchDescription
        {
            get { return _searchDescription; }
            set
            {
                if (_searchDescription == value) return;

                _searchDescription = value;
                RaisePropertyChanged(() => SearchDescription);
            }
        }

        public bool SearchDate
        {
            get { return _searchParameters.SearchDate; }
            set
            {
                if (_searchParameters.SearchDate == value) return;

                _searchParameters.SearchDate = value;
                RaisePropertyChanged(() => SearchDate);
            }
        }

        public bool SearchInstruments
        {
            get { return _searchParameters.SearchInstruments; }
            set
            {
                if (_searchParameters.SearchInstruments == value) return;

                _searchParameters.SearchInstruments = value;
                if (!value)
                {
                    // Emptying the selection fires CollectionChanged, which re-assigns the
                    // instrument list in the parameters.
                    _selectedInstruments.Clear();
                }
                ShowInstrumentList = value && SearchRunsOrEvaluations;
                RaisePropertyChanged(() => SearchInstruments);
            }
        }

        public bool ShowInstrumentList
        {
            // Derived on read; the setter only keeps a field so it can raise a notification when
            // the combination flips.
            get { return SearchInstruments && SearchRunsOrEvaluations; }
            set
            {
                if (_showInstrumentList == value) return;

                _showInstrumentList = value;
                RaisePropertyChanged(() => ShowInstrumentList);
            }
        }

        public ObservableCollection<Instrument> SelectedInstruments
        {
            get { return _selectedInstruments; }
        }

        public bool SearchUsers
        {
            get { return _searchParameters.SearchUsers; }
            set
            {
                if (_searchParameters.SearchUsers == value) return;

                _searchParameters.SearchUsers = value;
                if (!value)
                {
                    // Emptying the selection fires CollectionChanged, which re-assigns the user
                    // list in the parameters.
                    _selectedUsers.Clear();
                }
                RaisePropertyChanged(() => SearchUsers);
            }
        }

        public ObservableCollection<SolratoUser> SelectedUsers
        {
            get { return _selectedUsers; }
        }

        public bool IncludeSubfolders
        {
            get { return _searchParameters.IncludeSubfolders; }
            set
            {
                if (_searchParameters.IncludeSubfolders == value) return;

                _searchParameters.IncludeSubfolders = value;
                RaisePropertyChanged(() => IncludeSubfolders);
            }
        }

        public DateTime FromDate
        {
            // The parameters hold nullable DateTimeOffset values; reading requires a value to be
            // set and returns its DateTime part.
            get { return _searchParameters.FromDate.Value.DateTime; }
            set
            {
                if (_searchParameters.FromDate == value) return;

                // The DateTime is converted implicitly to a DateTimeOffset when stored.
                _searchParameters.FromDate = value;
                RaisePropertyChanged(() => FromDate);
            }
        }

        public DateTime ToDate
        {
            get { return _searchParameters.ToDate.Value.DateTime; }
            set
            {
                // Compared through the getter against the stored end-of-day moment, so a midnight
                // date for the same day is stored again and notifies again.
                if (ToDate == value) return;

                // The chosen day is searched up to its end.
                _searchParameters.ToDate = value.Date.Add(new TimeSpan(0, 23, 59, 59, 99));
                RaisePropertyChanged(() => ToDate);
            }
        }

        public List<Instrument> Instruments
        {
            // Fetched from the AssayManager on first read and cached; later reads return that same
            // list.
            get { return _instruments ?? (_instruments = _assayManager.InstrumentList); }
        }

        public List<SolratoUser> Users
        {
            get
            {
                return _users ?? (_users = _assayManager.UserList);
            }
        }

        public bool IsServiceMode
        {
            get { return _isServiceMode; }
            set
            {
                if (_isServiceMode == value) return;

                _isServiceMode = value;
                // The combined flag is recomputed because it depends on both service mode and the
                // type filter.
                IsServiceModeAndSearchRunsOrEvaluations = value && SearchRunsOrEvaluations;
                RaisePropertyChanged(() => IsServiceMode);
            }
        }

        public bool IsServiceModeAndSearchRunsOrEvaluations
        {
            get { return _isServiceModeAndSearchRunsOrEvaluations; }
            set
            {
                if (_isServiceModeAndSearchRunsOrEvaluations == value) return;

                _isServiceModeAndSearchRunsOrEvaluations = value;
                RaisePropertyChanged(() => IsServiceModeAndSearchRunsOrEvaluations);
            }
        }

        public bool SearchAba
        {
            get { return _searchParameters.SearchAba; }
            set
            {
                if (_searchParameters.SearchAba == value) return;
                _searchParameters.SearchAba = value;
                RaisePropertyChanged(() => SearchAba);
            }
        }

        public bool SearchCapture
        {
            get { return _searchParameters.SearchCapture; }
            set
            {
                if (_searchParameters.SearchCapture == value) return;

                _searchParameters.SearchCapture = value;
                RaisePropertyChanged(() => SearchCapture);
            }
        }

        public bool SearchKinetic
        {
            get { return _searchParameters.SearchKinetic; }
            set
            {
                if (_searchParameters.SearchKinetic == value) return;
                _searchParameters.SearchKinetic = value;
                RaisePropertyChanged(() => SearchKinetic);
            }
        }

        /// <summary>
        /// Requires the GxP flag given at construction and at least one of runs or evaluations in
        /// the filter.
        /// </summary>
        public bool CanSearchForPublishedProcedure => _isGxP && SearchRunsOrEvaluations;

        public bool SearchPublishedProcedure
        {
            get { return _searchPublishedProcedure; }
            set
            {
                if (_searchPublishedProcedure == value) return;
                _searchPublishedProcedure = value;
                RaisePropertyChanged(() => SearchPublishedProcedure);
            }
        }

        public bool IsSelectItemTypeAvailable { get; set; }

        /// <summary>
        /// Defaults to BothNormalAndGxP, a mode in which the method type check boxes are visible.
        /// </summary>
        public SearchViewModel(AssayManager assayManager, ISearchCallback parent, bool isGxP) : this(assayManager, parent, GxPItemsMode.BothNormalAndGxP, isGxP) { }

        public SearchViewModel(AssayManager assayManager, ISearchCallback parent, GxPItemsMode gxPItemsMode, bool isGxP)
        {
            IsSelectItemTypeAvailable = true;
            _isGxP = isGxP;
            _isSearchActive = false;
            _assayManager = assayManager;
            _searchParameters = new SearchParameters();
            // The filter starts with runs only, so the type setters' last-type rule keeps it from
            // ever being empty through them.
            _searchParameters.TypeFilter.Add(SearchItemType.Run);
            _searchParameters.GxPItemsMode = gxPItemsMode;
            _searchCallback = parent;
            // Every change to a selection re-assigns it to the search parameters.
            _selectedInstruments.CollectionChanged += (sender, e) => { UpdateInstruments(); };
            _selectedUsers.CollectionChanged += (sender, e) => { UpdateUsers(); };
        }

        public void Search()
        {
            Services.BusyMouseCursor.Show();
            IsSearchActive = true;
            // Instrument and user filters are switched on exactly when something is selected; an
            // empty selection turns them off even if they were ticked.
            SearchInstruments = (SelectedInstruments.Count > 0);
            SearchUsers = (SelectedUsers.Count > 0);
            // Without a selected folder, the folder ids from an earlier search stay in the
            // parameters.
            if (SelectedFolder != null)
            {
                // The id list always holds the selected folder and all of its descendants;
                // IncludeSubfolders travels separately in the parameters.
                _searchParameters.SelectedFolderIdentities = GetFolderAndSubfolderIdentities(SelectedFolder.FolderItem);
            }
            // The text is searched in the name and, as ticked, also in description, ligand,
            // solution and published procedure: a hit in any of them is enough.
            _searchParameters.Parameters.Clear();
            AddSearchParameter(SearchParameterType.Name, true);
            AddSearchParameter(SearchParameterType.Description, SearchDescription);
            AddSearchParameter(SearchParameterType.Ligand, SearchLigand);
            AddSearchParameter(SearchParameterType.Solution, SearchSolution);
            AddSearchParameter(SearchParameterType.PublishedProcedure, SearchPublishedProcedure);
            // Service mode is taken from the owner at search time, not from this view model's
            // IsServiceMode property.
            _searchParameters.IsServiceMode = _searchCallback.IsServiceMode;
            _assayManager.PerformSearch(_searchParameters);
            // The owner adds results only after PerformSearch has filled them.
            _searchCallback.AddSearchResults();
        }

        /// <summary>
        /// Builds the list depth-first, parent before children. For A with children B, which has
        /// child C, and D, the result is A, B, C, D.
        /// </summary>
        private static IEnumerable<Guid> GetFolderAndSubfolderIdentities(IFolder folder)
        {
            var guids = new List<Guid> {folder.FolderId};
            foreach (var childFolder in folder.ChildFolders)
            {
                guids.AddRange(GetFolderAndSubfolderIdentities(childFolder));
            }

            return guids;
        }

        private void AddSearchParameter(SearchParameterType type, bool isSelected)
        {
            if (isSelected)
                _searchParameters.Parameters.Add(new SearchParameter<string>(true, SearchString ?? string.Empty, type));
        }

        private void HandleLigandSolutionNotebook()
        {
            if (!SearchRunsOrEvaluations)
                SearchSolution = SearchDescription = SearchLigand = false;
        }

        private void UpdateInstruments()
        {
            // Re-assigned on every collection change.
            _searchParameters.SearchInstrumentsList = SelectedInstruments;
        }

        private void UpdateUsers()
        {
            _searchParameters.SearchUsersList = SelectedUsers;
        }
    }
}
