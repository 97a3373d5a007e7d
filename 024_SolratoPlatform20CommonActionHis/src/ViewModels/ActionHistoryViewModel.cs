/*
 * Drives an action history screen. Eleven search-criteria objects, one per audited item kind, are
 * set from checkbox trees and from date, name, user, instrument and chip filter panels. They are
 * then passed together to the service, which returns one page of results that become rows with
 * details and an action menu. Each panel's OnFilterApplied event goes to FilterApplied, which runs
 * UpdateSearchCriteria before UpdateAuditLogList. Filter state round-trips as XML under a Filter
 * root, stored per user through the service or in Settings.ClientFilter. The constructor's order
 * matters: criteria first, then trees and lists, then the panels that wrap them, then the stored
 * client filter.
 */
using Solrato.Platform20.Common.ActionHistory.Services;
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Common.ActionHistory.Views;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.FeatureManagement;
using System.CodeDom;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    /// <summary>
    /// Derives from ValidationBase for AddError, RemoveError and HasErrors, which this class uses
    /// only for the NewFilterName field. Those errors gate SaveFilterCommand through CanSaveFilter.
    /// </summary>
    public class ActionHistoryViewModel : ValidationBase
    {
        private readonly IActionHistoryService _actionHistoryService;
        private readonly SessionUser _currentUser;
        private readonly INavigator _applicationNavigator;
        /// <summary>
        /// May be null when the shorter constructor is used. For that reason most reads go through
        /// ?. and treat a missing connection as a fixed answer to "is service mode on".
        /// </summary>
        private readonly IInstrumetConnection _instrumentConnection;
        private readonly IActionHistoryNavigator _navigator;
        private readonly IDialogService _dialogService;
        private readonly IResultDetailsProvider _resultDetailsProvider;
        /// <summary>
        /// Read once from the session user's role and never changed afterwards. It decides which
        /// checkboxes the type and action trees contain, which regulated criteria start selected,
        /// and which detail lines rows show.
        /// </summary>
        private readonly bool _isGxpEnabled;
        /// <summary>
        /// Read once from the feature manager. It decides whether the prediction model checkbox is
        /// offered and whether the prediction model criteria object is included.
        /// </summary>
        private readonly bool _isMachineLearningEnabled;
        private ActionHistoryFilterViewModel _selectedFilter;
        /// <summary>
        /// Holds only the rows of the currently shown page. Each query replaces the whole list
        /// through the Rows setter instead of editing it.
        /// </summary>
        private List<ActionHistoryRowViewModel> _rows;
        private ActionHistoryRowViewModel _selectedItem;
        private bool _isFilterMenuOpen;
        private PaginationPanelViewModel _paginationViewModel;
        /// <summary>
        /// The seven filter panels below are created together in ResetFilterMenuData. Each panel
        /// wraps one of the shared lists or settings objects and reports changes through
        /// OnFilterApplied.
        /// </summary>
        private Resources.Components.DataGridFilter.FilterDateTimeViewModel _dateFilterData;
        private Resources.Components.DataGridFilter.FilterTextViewModel _nameFilterData;
        private Resources.Components.DataGridFilter.FilterCheckBoxViewModel _userFilterData;
        private Resources.Components.DataGridFilter.FilterCheckBoxViewModel _instrumentFilterData;
        private Resources.Components.DataGridFilter.FilterCheckBoxViewModel _typeFilterData;
        private Resources.Components.DataGridFilter.FilterCheckBoxViewModel _actionFilterData;
        private Resources.Components.DataGridFilter.FilterCheckBoxViewModel _chipFilterData;
        /// <summary>
        /// Text for naming a filter to save. It is validated on every change and cleared after a
        /// successful save.
        /// </summary>
        private string _newFilterName;

        /// <summary>
        /// These commands are created once in the constructor and bound by the view.
        /// SaveFilterCommand is the only one with a CanExecute check.
        /// </summary>
        public DelegateCommand FilterCommand { get; }
        public DelegateCommand<object> SortCommand { get; }
        public DelegateCommand SaveFilterCommand { get; }
        public DelegateCommand PrintCommand { get; }
        public DelegateCommand ShowAddUserDefinedActionDialogCommand { get; }
        public DelegateCommand<object> DeleteFilterCommand { get; }
        public DelegateCommand ClearFiltersCommand { get; }
        public DelegateCommand ClearFilterNameCommand { get; }
        public DelegateCommand ToggleRowExpandedCommand { get; }
        public DelegateCommand RefreshActionHistoryCommand { get; }
        /// <summary>
        /// Runs the first action menu entry of the selected row, through OpenDefaultAction, when
        /// the grid is double-clicked.
        /// </summary>
        public ICommand DataGridDoubleClickCommand { get; protected set; }

        /// <summary>
        /// Each criteria object builds one filter expression for one kind of audited item.
        /// GetAuditLogPagedList passes all eleven to the service in a fixed order. They are created
        /// only in SetupSearchCriteria and afterwards changed in place by UpdateSearchCriteria.
        /// </summary>
        public ActionHistoryUserSearchCriteria ActionHistoryUserSearchCriteria { get; private set; }
        public ActionHistoryRunSearchCriteria ActionHistoryRunSearchCriteria { get; private set; }
        public ActionHistoryEvaluationSearchCriteria ActionHistoryEvaluationSearchCriteria { get; private set; }
        public ActionHistoryMethodTemplateSearchCriteria ActionHistoryMethodTemplateSearchCriteria { get; private set; }
        public ActionHistoryPublishedProcedureSearchCriteria ActionHistoryPublishedProcedureSearchCriteria { get; private set; }
        public ActionHistoryEvaluationTemplateSearchCriteria ActionHistoryEvaluationTemplateSearchCriteria { get; private set; }
        public ActionHistoryFolderSearchCriteria ActionHistoryFolderSearchCriteria { get; private set; }
        public ActionHistoryAllowedClientVersionSearchCriteria ActionHistoryAllowedClientVersionSearchCriteria { get; private set; }
        public ActionHistoryUserDefinedSearchCriteria ActionHistoryUserDefinedSearchCriteria { get; private set; }
        public ActionHistorySignaturesConfigSearchCriteria ActionHistorySignatureConfigSearchCriteria { get; private set; }
        public ActionHistoryPredictionModelSearchCriteria ActionHistoryPredictionModelSearchCriteria { get; private set; }

        /// <summary>
        /// Shared by reference with DateFilterData. UpdateSearchCriteria reads HasValue, ActualFrom
        /// and ActualTo from it, not from the panel.
        /// </summary>
        public DateRange DateFilterRange { get; set; }
        /// <summary>
        /// Shared with NameFilterData. FilterString feeds the name criteria, and IncludeNull
        /// decides whether items without a name stay visible.
        /// </summary>
        public TextFilterSettings NameSearchString { get; set; }

        /// <summary>
        /// These lists are handed by reference to the checkbox panels in ResetFilterMenuData. The
        /// Refresh methods clear and refill the same instances rather than assigning new lists.
        /// </summary>
        public List<ISearchCriteria> IdentityNames { get; }
        /// <summary>
        /// Rebuilt by SetupFilterUiData. The group titles in this list are also looked up by title
        /// in GenerateDefaultFilters, so renaming a group changes the predefined filters.
        /// </summary>
        public List<ISearchCriteria> TypeFilterSearchCriteria { get; set; }
        public List<ISearchCriteria> ActionFilterSearchCriteria { get; set; }
        public List<ISearchCriteria> Instruments { get; }
        public List<ISearchCriteria> Chips { get; }
        /// <summary>
        /// Always starts with the two predefined filters from GenerateDefaultFilters, followed by
        /// the current user's saved filters from the service.
        /// </summary>
        public ObservableCollection<ActionHistoryFilterViewModel> Filters { get; } = new ObservableCollection<ActionHistoryFilterViewModel>();
        public bool IsGxpEnabled => _isGxpEnabled;
        /// <summary>
        /// Setting a non-null filter parses its stored XML into the panels and runs a fresh query
        /// through LoadFilter. It also stores that state as the client filter. Setting null only
        /// clears the field, which lets FilterApplied and ClearFilters drop the selection without
        /// reloading anything.
        /// </summary>
        public ActionHistoryFilterViewModel SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                _selectedFilter = value;
                RaisePropertyChanged(() => SelectedFilter);
                if (_selectedFilter != null)
                {
                    LoadFilter(_selectedFilter.Model.FilterData);
                    SaveClientFilter();
                }
            }
        }
        /// <summary>
        /// Replaced as a whole for each page, so a single property change notification refreshes
        /// the grid.
        /// </summary>
        public List<ActionHistoryRowViewModel> Rows
        {
            get => _rows;
            set
            {
                _rows = value;
                RaisePropertyChanged(() => Rows);
            }
        }
        /// <summary>
        /// Every assignment flips IsDetailsExpanded on the newly assigned row before notifying.
        /// Selecting a row therefore opens its details, and assigning the same row again closes
        /// them.
        /// </summary>
        public ActionHistoryRowViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                ToggleRowExpanded();
                RaisePropertyChanged(() => SelectedItem);
            }
        }
        /// <summary>
        /// Closed by LoadFilter and ClearFilters after they apply, so the filter menu does not stay
        /// open over the refreshed rows.
        /// </summary>
        public bool IsFilterMenuOpen
        {
            get => _isFilterMenuOpen;
            set
            {
                _isFilterMenuOpen = value;
                RaisePropertyChanged(() => IsFilterMenuOpen);
            }
        }
        /// <summary>
        /// The constructor subscribes PageChanged to this instance's PageSelectionChanged.
        /// Replacing the instance later would not carry that subscription over.
        /// </summary>
        public PaginationPanelViewModel PaginationViewModel
        {
            get => _paginationViewModel;
            set => SetAndRaise(value, () => PaginationViewModel, ref _paginationViewModel);
        }
        /// <summary>
        /// Each panel setter returns early on the same instance, so only a real replacement by
        /// ResetFilterMenuData makes the view rebind.
        /// </summary>
        public Resources.Components.DataGridFilter.FilterDateTimeViewModel DateFilterData
        {
            get => _dateFilterData;
            set { if (_dateFilterData == value) return; _dateFilterData = value; RaisePropertyChanged(() => DateFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterTextViewModel NameFilterData
        {
            get => _nameFilterData;
            set { if (_nameFilterData == value) return; _nameFilterData = value; RaisePropertyChanged(() => NameFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterCheckBoxViewModel UserFilterData
        {
            get => _userFilterData;
            set { if (_userFilterData == value) return; _userFilterData = value; RaisePropertyChanged(() => UserFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterCheckBoxViewModel InstrumentFilterData
        {
            get => _instrumentFilterData;
            set { if (_instrumentFilterData == value) return; _instrumentFilterData = value; RaisePropertyChanged(() => InstrumentFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterCheckBoxViewModel TypeFilterData
        {
            get => _typeFilterData;
            set { if (_typeFilterData == value) return; _typeFilterData = value; RaisePropertyChanged(() => TypeFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterCheckBoxViewModel ActionFilterData
        {
            get => _actionFilterData;
            set { if (_actionFilterData == value) return; _actionFilterData = value; RaisePropertyChanged(() => ActionFilterData); }
        }
        public Resources.Components.DataGridFilter.FilterCheckBoxViewModel ChipFilterData
        {
            get => _chipFilterData;
            set { if (_chipFilterData == value) return; _chipFilterData = value; RaisePropertyChanged(() => ChipFilterData); }
        }
        /// <summary>
        /// Validates only when the text actually changes. Setting an unchanged value leaves the
        /// existing error state as it is.
        /// </summary>
        public string NewFilterName
        {
            get => _newFilterName;
            set
            {
                if (_newFilterName != value)
                {
                    _newFilterName = value;
                    RaisePropertyChanged(() => NewFilterName);
                    ValidateNewFilterName();
                }
            }
        }
        /// <summary>
        /// Fixed to false; nothing in this class changes it.
        /// </summary>
        public bool IsRenderBeforePrintNeeded => false;

        /// <summary>
        /// Chains to the main constructor with no instrument connection. In that case
        /// SetupFilterUiData treats service mode as off, and the predefined "Instrument activities"
        /// filter has no instrument element.
        /// </summary>
        public ActionHistoryViewModel(IActionHistoryService service, SessionUser user, INavigator applicationNavigator, IActionHistoryNavigator navigator, IDialogService dialogService, IResultDetailsProvider resultDetailsProvider, IFeatureManager featureManager) : this(service, user, applicationNavigator, null, navigator, dialogService, resultDetailsProvider, featureManager)
        {

        }

        /// <summary>
        /// The call order in this constructor matters, because each step reads state that the
        /// previous one creates.
        /// </summary>
        public ActionHistoryViewModel(IActionHistoryService service, SessionUser user, INavigator applicationNavigator, IInstrumetConnection instrumentConnection, IActionHistoryNavigator navigator, IDialogService dialogService, IResultDetailsProvider resultDetailsProvider, IFeatureManager featureManager)
        {
            _currentUser = user;
            _applicationNavigator = applicationNavigator;
            _isGxpEnabled = user.HasGxPRole;
            _isMachineLearningEnabled = featureManager.IsAvailableFeature(MachineLearningLoggingFeatureValue.Enable);
            _instrumentConnection = instrumentConnection;
            _actionHistoryService = service;
            _navigator = navigator;
            _dialogService = dialogService;
            _resultDetailsProvider = resultDetailsProvider;
            // Starts as an empty list so that Rows is never null before the first query.
            _rows = new List<ActionHistoryRowViewModel>();

            // Starts with zero items. PageChanged recomputes the skip count whenever the user
            // picks another page.
            PaginationViewModel = new PaginationPanelViewModel(0);
            PaginationViewModel.PageSelectionChanged += PageChanged;
            FilterCommand = new DelegateCommand(UpdateSearchCriteria);
            SortCommand = new DelegateCommand<object>(Sort);
            SaveFilterCommand = new DelegateCommand(SaveFilter, CanSaveFilter);
            DeleteFilterCommand = new DelegateCommand<object>(DeleteFilter);
            ClearFiltersCommand = new DelegateCommand(ClearFilters);
            ClearFilterNameCommand = new DelegateCommand(ClearFilterName);
            PrintCommand = new DelegateCommand(Print);
            ShowAddUserDefinedActionDialogCommand = new DelegateCommand(ShowAddUserDefinedActionDialog);
            ToggleRowExpandedCommand = new DelegateCommand(ToggleRowExpanded);
            RefreshActionHistoryCommand = new DelegateCommand(RefreshActionHistory);
            DataGridDoubleClickCommand = new DelegateCommand(OpenDefaultAction);

            // SetupSearchCriteria must run first: SetupFilterUiData sets Selected on criteria
            // properties, and its checkbox lambdas read those properties.
            SetupSearchCriteria();
            SetupFilterUiData();

            // Created before ResetFilterMenuData, which wraps these two objects in the date and
            // name panels.
            DateFilterRange = new DateRange();
            NameSearchString = new TextFilterSettings();

            Instruments = new List<ISearchCriteria>();
            Chips = new List<ISearchCriteria>();
            IdentityNames = new List<ISearchCriteria>();

            // RefreshFilterList needs Instruments (to find the connected instrument) and
            // TypeFilterSearchCriteria, so it runs after the lists are filled. ResetFilterMenuData
            // needs every list. LoadClientFilter needs the panels. No page of rows is fetched
            // here, because PreLoadFilter only sets the criteria.
            RefreshInstrumentList();
            RefreshIdentityNameList();
            RefreshChipList();
            RefreshFilterList();
            ResetFilterMenuData();
            LoadClientFilter();
        }

        /// <summary>
        /// Restores the last filter state saved on this client. Any exception, for example from
        /// parsing malformed XML, is turned into an error message. Panels already read by
        /// ApplyFilter before the failure keep the values they read.
        /// </summary>
        private void LoadClientFilter()
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.ClientFilter))
                {
                    PreLoadFilter(Settings.ClientFilter);
                }
            }
            catch
            {
                _dialogService.ShowMessageBoxError("Unable to restore filter settings from client");
            }
        }

        /// <summary>
        /// Serializes all seven panels, so the stored client filter always holds the complete
        /// state, not only the panel that changed.
        /// </summary>
        private void SaveClientFilter()
        {
            Settings.ClientFilter = GetCurrentFilterData();
        }

        /// <summary>
        /// Creates all eleven criteria objects with their inclusion flags. It then sets Selected on
        /// the checkboxes that depend on the regulated role. The date data given here is only a
        /// starting value; UpdateSearchCriteria overwrites it whenever a date range is set.
        /// </summary>
        private void SetupSearchCriteria()
        {
            ActionHistoryUserSearchCriteria = new ActionHistoryUserSearchCriteria
            {
                IsEventCriteriaLogonIncluded = true,
                IsEventCriteriaLogoutIncluded = true,
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsUserCriteriaIncluded = true
            };
            ActionHistoryUserSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryRunSearchCriteria = new ActionHistoryRunSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsInstrumentIdCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsHasNameCriteriaIncluded = false,
                IsRunCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateDescriptionIncluded = true,
                IsEventCriteriaUpdateFolderIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true,
                IsEventCriteriaImportedIncluded = true,
                IsEventCriteriaExportedIncluded = true,
                IsTypeAnalysisRunCriteriaIncluded = true,
                IsTypeImmobilizationCriteriaIncluded = true,
                IsTypeMDLCriteriaIncluded = true,
                IsTypeInteractiveRunCriteriaIncluded = true,
                IsTypeRegulatedCriteriaIncluded = true,
                IsTypeToolBufferSelectorCriteriaIncluded = true,
                IsTypeToolChangeChipCriteriaIncluded = true,
                IsTypeToolChangeSolutionsCriteriaIncluded = true,
                IsTypeToolDesorbCriteriaIncluded = true,
                IsTypeToolImmobilizationCheckPointCriteriaIncluded = true,
                IsTypeToolNormalizeCriteriaIncluded = true,
                IsTypeToolSanitizeCriteriaIncluded = true,
                IsTypeToolServiceCriteriaIncluded = true,
                IsTypeToolSetAnalysisTemperatureCriteriaIncluded = true,
                IsTypeToolSetSampleCompartmentTemperatureCriteriaIncluded = true,
                IsTypeToolShutdownCriteriaIncluded = true,
                IsTypeToolSystemCheckCriteriaIncluded = true,
                IsTypeToolWaitCriteriaIncluded = true
            };
            // The run criteria start with the widest possible range, from MinValue to MaxValue.
            // The other kinds start with a range from now to now.
            ActionHistoryRunSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.MinValue, DateTimeOffset.MaxValue);

            ActionHistoryEvaluationSearchCriteria = new ActionHistoryEvaluationSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsEvaluationCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateDescriptionIncluded = true,
                IsEventCriteriaUpdateFolderIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true,
                IsEventCriteriaUpdateDefinitionIncluded = true,
                IsEventCriteriaImportedIncluded = true,
                IsEventCriteriaSignatureIncluded = true,
                IsEventCriteriaExportedIncluded = true,
                IsTypeNormalEvaluationCriteriaIncluded = true,
                IsTypeRegulatedEvaluationCriteriaIncluded = false,
                IsTypeServiceEvaluationCriteriaIncluded = false
            };
            ActionHistoryEvaluationSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryMethodTemplateSearchCriteria = new ActionHistoryMethodTemplateSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,

                IsMethodTemplateCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateDescriptionIncluded = true,
                IsEventCriteriaUpdateFolderIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true,
                IsEventCriteriaUpdateDefinitionIncluded = true,
                IsEventCriteriaImportedIncluded = true,
                IsEventCriteriaExportedIncluded = true,
                IsTypeImmobilizationCriteriaIncluded = true,
                IsTypeMdlCriteriaIncluded = true,
                IsTypeMethodBuilderCriteriaIncluded = true
            };
            ActionHistoryMethodTemplateSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryEvaluationTemplateSearchCriteria = new ActionHistoryEvaluationTemplateSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsEvaluationTemplateCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateDescriptionIncluded = true,
                IsEventCriteriaUpdateFolderIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true,
                IsEventCriteriaUpdateDefinitionIncluded = true,
                IsEventCriteriaImportedIncluded = true,
                IsEventCriteriaExportedIncluded = true
            };
            ActionHistoryEvaluationTemplateSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryFolderSearchCriteria = new ActionHistoryFolderSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsNormalFolderCriteriaIncluded = true,
                IsFolderCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateFolderIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true
            };
            ActionHistoryFolderSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryAllowedClientVersionSearchCriteria = new ActionHistoryAllowedClientVersionSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsAllowedClientVersionCriteriaIncluded = true,
                IsDummyEventTypeCreatedCriteriaIncluded = true
            };
            ActionHistoryAllowedClientVersionSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryPublishedProcedureSearchCriteria = new ActionHistoryPublishedProcedureSearchCriteria
            {
                IsPublishedProcedureCriteriaIncluded = true,
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaSignatureIncluded = true
            };
            ActionHistoryPublishedProcedureSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryUserDefinedSearchCriteria = new ActionHistoryUserDefinedSearchCriteria
            {
                IsUserDefinedCriteriaIncluded = true,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsEventCriteriaCreatedIncluded = true,
                IsChipIdCriteriaIncluded = false,
                IsInstrumentIdCriteriaIncluded = false,
                IsHasInstrumentCriteriaIncluded = false,
                IsHasChipCriteriaIncluded = false
            };
            ActionHistoryUserDefinedSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistorySignatureConfigSearchCriteria = new ActionHistorySignaturesConfigSearchCriteria
            {
                IsUserDefinedCriteriaIncluded = true,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsEventCriteriaUpdatedIncluded = true
            };
            ActionHistorySignatureConfigSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            ActionHistoryPredictionModelSearchCriteria = new ActionHistoryPredictionModelSearchCriteria
            {
                IsItemIdCriteriaIncluded = false,
                IsDateCriteriaIncluded = false,
                IsIdentityNameCriteriaIncluded = false,
                IsNameCriteriaIncluded = false,
                IsPredictionModelCriteriaIncluded = _isMachineLearningEnabled,
                IsEventCriteriaCreatedIncluded = true,
                IsEventCriteriaDeletedIncluded = true,
                IsEventCriteriaUpdateDescriptionIncluded = true,
                IsEventCriteriaUpdateNameIncluded = true,
                IsEventCriteriaUpdateDefinitionIncluded = true,
                IsEventCriteriaImportedIncluded = true,
                IsEventCriteriaExportedIncluded = true
            };
            ActionHistoryPredictionModelSearchCriteria.DateCriteria.Data = new DoubleDate(DateTimeOffset.Now, DateTimeOffset.Now);

            // With the regulated role, signature, log in and log out, export, user defined,
            // signature settings, regulated and published-folder checkboxes start selected.
            // Without the role they start cleared. The non-regulated trees contain no checkbox
            // bound to most of these, and neither tree binds PublishedFolderCriteria, so a panel
            // cannot turn them back on.
            if (_isGxpEnabled)
            {
                ActionHistoryEvaluationSearchCriteria.EventCriteriaSignature.Selected = true;
                ActionHistoryPublishedProcedureSearchCriteria.EventCriteriaSignature.Selected = true;
                ActionHistoryUserSearchCriteria.EventCriteriaLogon.Selected = true;
                ActionHistoryUserSearchCriteria.EventCriteriaLogout.Selected = true;
                ActionHistoryMethodTemplateSearchCriteria.EventCriteriaExported.Selected = true;
                ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaExported.Selected = true;
                ActionHistoryRunSearchCriteria.EventCriteriaExported.Selected = true;
                ActionHistoryEvaluationSearchCriteria.EventCriteriaExported.Selected = true;
                ActionHistoryUserDefinedSearchCriteria.UserDefinedCriteria.Selected = true;
                ActionHistorySignatureConfigSearchCriteria.SignaturesConfigCriteria.Selected = true;
                ActionHistoryRunSearchCriteria.TypeRegulatedCriteria.Selected = true;
                ActionHistoryPublishedProcedureSearchCriteria.PublishedProcedureCriteria.Selected = true;
                ActionHistoryEvaluationSearchCriteria.TypeRegulatedEvaluationCriteria.Selected = true;
                ActionHistoryFolderSearchCriteria.PublishedFolderCriteria.Selected = true;
            }
            else
            {
                ActionHistoryEvaluationSearchCriteria.EventCriteriaSignature.Selected = false;
                ActionHistoryPublishedProcedureSearchCriteria.EventCriteriaSignature.Selected = false;
                ActionHistoryUserSearchCriteria.EventCriteriaLogon.Selected = false;
                ActionHistoryUserSearchCriteria.EventCriteriaLogout.Selected = false;
                ActionHistoryMethodTemplateSearchCriteria.EventCriteriaExported.Selected = false;
                ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaExported.Selected = false;
                ActionHistoryRunSearchCriteria.EventCriteriaExported.Selected = false;
                ActionHistoryEvaluationSearchCriteria.EventCriteriaExported.Selected = false;
                ActionHistoryUserDefinedSearchCriteria.UserDefinedCriteria.Selected = false;
                ActionHistorySignatureConfigSearchCriteria.SignaturesConfigCriteria.Selected = false;
                ActionHistoryRunSearchCriteria.TypeRegulatedCriteria.Selected = false;
                ActionHistoryPublishedProcedureSearchCriteria.PublishedProcedureCriteria.Selected = false;
                ActionHistoryEvaluationSearchCriteria.TypeRegulatedEvaluationCriteria.Selected = false;
                ActionHistoryFolderSearchCriteria.PublishedFolderCriteria.Selected = false;
            }
        }

        /// <summary>
        /// Selects the service-mode-only types and builds the type and action checkbox trees. It is
        /// called from the constructor and again from ServiceModeChanged. It assigns new lists to
        /// TypeFilterSearchCriteria and ActionFilterSearchCriteria, so ResetFilterMenuData must
        /// follow it for the panels to see them.
        /// </summary>
        private void SetupFilterUiData()
        {
            // A null connection gives null here, which is not true, so it takes the
            // service-mode-off branch.
            if (_instrumentConnection?.IsServiceMode != true)
            {
                ActionHistoryRunSearchCriteria.TypeMDLCriteria.Selected = false;
                ActionHistoryMethodTemplateSearchCriteria.TypeMdlCriteria.Selected = false;
                ActionHistoryEvaluationSearchCriteria.TypeServiceEvaluationCriteria.Selected = false;
            }
            else
            {
                ActionHistoryRunSearchCriteria.TypeMDLCriteria.Selected = true;
                ActionHistoryMethodTemplateSearchCriteria.TypeMdlCriteria.Selected = true;
                ActionHistoryEvaluationSearchCriteria.TypeServiceEvaluationCriteria.Selected = true;
            }

            // Each CheckBoxSearchCriteria reads its target criterion through a lambda, which binds
            // the checkbox to the live property on the current criteria object.
            var evaluationCriteria = _isGxpEnabled ?
                new SearchCriteria(
                    "Evaluations",
                    "Evaluations",
                    new List<ISearchCriteria>
                    {
                        new CheckBoxSearchCriteria<ActionHistoryEvaluation>("Evaluation", () => ActionHistoryEvaluationSearchCriteria.TypeNormalEvaluationCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryEvaluation>("Regulated evaluation",() =>  ActionHistoryEvaluationSearchCriteria.TypeRegulatedEvaluationCriteria)
                    }) :
                    new SearchCriteria(
                        "Evaluations",
                        "Evaluations",
                        new List<ISearchCriteria>
                        {
                            new CheckBoxSearchCriteria<ActionHistoryEvaluation>("Evaluation", () => ActionHistoryEvaluationSearchCriteria.TypeNormalEvaluationCriteria),
                        });

            var maintenanceCriteria = new SearchCriteria(
                "Maintenance",
                "Maintenance",
                new List<ISearchCriteria>
                        {
                            new CheckBoxSearchCriteria<ActionHistoryRun>("Desorb", () => ActionHistoryRunSearchCriteria.TypeToolDesorbCriteria),
                            new CheckBoxSearchCriteria<ActionHistoryRun>("Desorb and sanitize", () => ActionHistoryRunSearchCriteria.TypeToolSanitizeCriteria),
                            new CheckBoxSearchCriteria<ActionHistoryRun>("Normalize", () => ActionHistoryRunSearchCriteria.TypeToolNormalizeCriteria),
                            new CheckBoxSearchCriteria<ActionHistoryRun>("Shut down", () => ActionHistoryRunSearchCriteria.TypeToolShutdownCriteria),
                            new CheckBoxSearchCriteria<ActionHistoryRun>("System check", () => ActionHistoryRunSearchCriteria.TypeToolSystemCheckCriteria)
                        });

            // The ?? binds tighter than ?:, so this reads as (IsServiceMode ?? false) ? … : …. A
            // missing connection therefore yields the tree without MDL methods.
            var methodCriteria = _instrumentConnection?.IsServiceMode ?? false ?
                new SearchCriteria(
                    "Methods",
                    "Methods",
                    new List<ISearchCriteria>
                    {
                        new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("Evaluation methods", () => ActionHistoryEvaluationTemplateSearchCriteria.EvaluationTemplateCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("Immobilization methods", () => ActionHistoryMethodTemplateSearchCriteria.TypeImmobilizationCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("MDL methods", () => ActionHistoryMethodTemplateSearchCriteria.TypeMdlCriteria, true),
                        new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("Analysis methods", () => ActionHistoryMethodTemplateSearchCriteria.TypeMethodBuilderCriteria)
                    }) :
                 new SearchCriteria(
                    "Methods",
                    "Methods",
                    new List<ISearchCriteria>
                    {
                        new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("Evaluation methods", () => ActionHistoryEvaluationTemplateSearchCriteria.EvaluationTemplateCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("Immobilization methods", () => ActionHistoryMethodTemplateSearchCriteria.TypeImmobilizationCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("Analysis methods", () => ActionHistoryMethodTemplateSearchCriteria.TypeMethodBuilderCriteria)
                    });

            // The prediction model checkbox appears only when the machine learning feature is
            // available.
            var otherCriteria = _isMachineLearningEnabled
                ? new SearchCriteria(
                    "Other",
                    "Other",
                    new List<ISearchCriteria>
                    {
                        new CheckBoxSearchCriteria<ActionHistoryFolder>("Folders", () => ActionHistoryFolderSearchCriteria.FolderCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryAllowedClientVersion>("New software version", () => ActionHistoryAllowedClientVersionSearchCriteria.AllowedClientVersionCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("Prediction models", () => ActionHistoryPredictionModelSearchCriteria.PredictionModelCriteria)
                    })
                : new SearchCriteria(
                    "Other",
                    "Other",
                    new List<ISearchCriteria>
                    {
                        new CheckBoxSearchCriteria<ActionHistoryFolder>("Folders", () => ActionHistoryFolderSearchCriteria.FolderCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryAllowedClientVersion>("New software version", () => ActionHistoryAllowedClientVersionSearchCriteria.AllowedClientVersionCriteria)
                    });

            // Service tools is appended to the Other group in every configuration. Signature
            // settings and User defined follow only with the regulated role.
            otherCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("Service tools", () => ActionHistoryRunSearchCriteria.TypeToolServiceCriteria, false));
            if (_isGxpEnabled)
            {
                otherCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistorySignaturesConfig>("Signature settings", () => ActionHistorySignatureConfigSearchCriteria.SignaturesConfigCriteria));
                otherCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryUserDefined>("User defined", () => ActionHistoryUserDefinedSearchCriteria.UserDefinedCriteria));
            }

            // A single top-level checkbox, not a group. It is placed in the type list only when
            // the regulated role is present.
            var publishedProcedureCriteria =  new CheckBoxSearchCriteria<ActionHistoryPublishedProcedure>("Regulated procedures", () => ActionHistoryPublishedProcedureSearchCriteria.PublishedProcedureCriteria);
            
            // Built step by step because MDL runs depend on service mode and regulated runs depend
            // on the role.
            var runsCriteria = new SearchCriteria("Runs", "Runs", new List<ISearchCriteria>());
            runsCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("Analysis runs", () => ActionHistoryRunSearchCriteria.TypeAnalysisRunCriteria));
            runsCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("Immobilization runs", () => ActionHistoryRunSearchCriteria.TypeImmobilizationCriteria));
            runsCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("Interactive runs", () => ActionHistoryRunSearchCriteria.TypeInteractiveRunCriteria));
            if (_instrumentConnection?.IsServiceMode ?? false)
            {
                runsCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("MDL runs", () => ActionHistoryRunSearchCriteria.TypeMDLCriteria, true));
            }
            if (_isGxpEnabled)
            {
                runsCriteria.ChildrenList.Add(new CheckBoxSearchCriteria<ActionHistoryRun>("Regulated runs", () => ActionHistoryRunSearchCriteria.TypeRegulatedCriteria));
            }

            // Every checkbox in this group targets a tool type on the run criteria.
            var systemSetupCriteria = new SearchCriteria(
                 "System setup",
                 "System setup",
                 new List<ISearchCriteria>
                 {
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Buffer selector configuration", () => ActionHistoryRunSearchCriteria.TypeToolBufferSelectorCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Change chip", () => ActionHistoryRunSearchCriteria.TypeToolChangeChipCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Change solutions", () => ActionHistoryRunSearchCriteria.TypeToolChangeSolutionsCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Immobilization checkpoints", () => ActionHistoryRunSearchCriteria.TypeToolImmobilizationCheckPointCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Set flow temperature", () => ActionHistoryRunSearchCriteria.TypeToolSetAnalysisTemperatureCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Set sample compartment temperature", () => ActionHistoryRunSearchCriteria.TypeToolSetSampleCompartmentTemperatureCriteria),
                        new CheckBoxSearchCriteria<ActionHistoryRun>("Wait", () => ActionHistoryRunSearchCriteria.TypeToolWaitCriteria)
                 });
           

            // The trailing IncludeNullSearchCriteria is the option for entries without a type.
            // UpdateSearchCriteria checks whether it is cleared to compute includeEmptyType.
            TypeFilterSearchCriteria = !_isGxpEnabled ?
                new List<ISearchCriteria> { evaluationCriteria, maintenanceCriteria, methodCriteria, otherCriteria, runsCriteria, systemSetupCriteria, new IncludeNullSearchCriteria(true) }:
                new List<ISearchCriteria> { evaluationCriteria, maintenanceCriteria, methodCriteria, otherCriteria, publishedProcedureCriteria, runsCriteria, systemSetupCriteria, new IncludeNullSearchCriteria(true) };

            // Each action checkbox has one visible label bound to one criterion, plus untitled
            // children bound to the same event on other item kinds. In this way one label groups
            // that event across all the listed kinds. The label "Create" is also looked up by
            // GenerateDefaultFilters.
            var createCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Create", () => ActionHistoryRunSearchCriteria.EventCriteriaCreated, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryFolder>("", () => ActionHistoryFolderSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryPublishedProcedure>("", () => ActionHistoryPublishedProcedureSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryUserDefined>("", () => ActionHistoryUserDefinedSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaCreated), new CheckBoxSearchCriteria<ActionHistoryAllowedClientVersion>("", () => ActionHistoryAllowedClientVersionSearchCriteria.DummyEventTypeCreatedCriteria) });
            var exportCriteria = new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("Export", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaExported, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaExported), new CheckBoxSearchCriteria<ActionHistoryRun>("", () => ActionHistoryRunSearchCriteria.EventCriteriaExported), new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaExported), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaExported), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaExported) });
            var importCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Import", () => ActionHistoryRunSearchCriteria.EventCriteriaImported, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryRun>("", () => ActionHistoryRunSearchCriteria.EventCriteriaImported), new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaImported), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaImported), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaImported), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaImported) });
            // Log in and log out concern only user sessions, so they have no children.
            var logOnCriteria = new CheckBoxSearchCriteria<ActionHistoryUser>("Log in", () => ActionHistoryUserSearchCriteria.EventCriteriaLogon, new List<ISearchCriteria>());
            var logOffCriteria = new CheckBoxSearchCriteria<ActionHistoryUser>("Log out", () => ActionHistoryUserSearchCriteria.EventCriteriaLogout, new List<ISearchCriteria>());
            var moveCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Move", () => ActionHistoryRunSearchCriteria.EventCriteriaUpdateFolder, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaUpdateFolder), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaUpdateFolder), new CheckBoxSearchCriteria<ActionHistoryFolder>("", () => ActionHistoryFolderSearchCriteria.EventCriteriaUpdateFolder), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaUpdateFolder) });
            var removeCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Remove", () => ActionHistoryRunSearchCriteria.EventCriteriaDeleted, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaDeleted), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaDeleted), new CheckBoxSearchCriteria<ActionHistoryFolder>("", () => ActionHistoryFolderSearchCriteria.EventCriteriaDeleted), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaDeleted), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaDeleted) });
            var renameCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Rename", () => ActionHistoryRunSearchCriteria.EventCriteriaUpdateName, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaUpdateName), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaUpdateName), new CheckBoxSearchCriteria<ActionHistoryFolder>("", () => ActionHistoryFolderSearchCriteria.EventCriteriaUpdateName), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaUpdateName), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaUpdateName) });
            var signatureCriteria = new CheckBoxSearchCriteria<ActionHistoryEvaluation>("Signature", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaSignature, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryPublishedProcedure>("", () => ActionHistoryPublishedProcedureSearchCriteria.EventCriteriaSignature) });
            // Update groups both UpdateDescription and UpdateDefinition across kinds, together
            // with the signature configuration's Updated event, matching the single "Update" text
            // in CreateEventTypeText.
            var updateCriteria = new CheckBoxSearchCriteria<ActionHistoryRun>("Update", () => ActionHistoryRunSearchCriteria.EventCriteriaUpdateDescription, new List<ISearchCriteria> { new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaUpdateDescription), new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => ActionHistoryEvaluationSearchCriteria.EventCriteriaUpdateDefinition), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaUpdateDescription), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaUpdateDescription), new CheckBoxSearchCriteria<ActionHistoryEvaluationTemplate>("", () => ActionHistoryEvaluationTemplateSearchCriteria.EventCriteriaUpdateDefinition), new CheckBoxSearchCriteria<ActionHistoryMethodTemplate>("", () => ActionHistoryMethodTemplateSearchCriteria.EventCriteriaUpdateDefinition), new CheckBoxSearchCriteria<ActionHistorySignaturesConfig>("", () => ActionHistorySignatureConfigSearchCriteria.EventCriteriaUpdated), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaUpdateDefinition), new CheckBoxSearchCriteria<ActionHistoryPredictionModel>("", () => ActionHistoryPredictionModelSearchCriteria.EventCriteriaUpdateDescription) });
            // Without the regulated role, Export, Log in, Log out and Signature are not offered as
            // actions.
            ActionFilterSearchCriteria = !_isGxpEnabled ?
                new List<ISearchCriteria> { createCriteria, importCriteria, moveCriteria, removeCriteria, renameCriteria, updateCriteria }:
                new List<ISearchCriteria> { createCriteria, exportCriteria, importCriteria, logOnCriteria, logOffCriteria, moveCriteria, removeCriteria, renameCriteria, signatureCriteria, updateCriteria };
        }

        /// <summary>
        /// Unsubscribes the old panels before replacing them. Without this, the discarded panels
        /// would keep calling FilterApplied and would stay reachable through the handler. Each new
        /// panel wraps the current list or settings object, so this must run after any change to
        /// TypeFilterSearchCriteria or ActionFilterSearchCriteria.
        /// </summary>
        private void ResetFilterMenuData()
        {
            if (DateFilterData != null) DateFilterData.OnFilterApplied -= FilterApplied;
            if (UserFilterData != null) UserFilterData.OnFilterApplied -= FilterApplied;
            if (TypeFilterData != null) TypeFilterData.OnFilterApplied -= FilterApplied;
            if (ActionFilterData != null) ActionFilterData.OnFilterApplied -= FilterApplied;
            if (NameFilterData != null) NameFilterData.OnFilterApplied -= FilterApplied;
            if (InstrumentFilterData != null) InstrumentFilterData.OnFilterApplied -= FilterApplied;
            if (ChipFilterData != null) ChipFilterData.OnFilterApplied -= FilterApplied;

            DateFilterData = new Resources.Components.DataGridFilter.FilterDateTimeViewModel(DateFilterRange);
            UserFilterData = new Resources.Components.DataGridFilter.FilterCheckBoxViewModel(IdentityNames, false);
            TypeFilterData = new Resources.Components.DataGridFilter.FilterCheckBoxViewModel(TypeFilterSearchCriteria,true);
            ActionFilterData = new Resources.Components.DataGridFilter.FilterCheckBoxViewModel(ActionFilterSearchCriteria, false);
            NameFilterData = new Resources.Components.DataGridFilter.FilterTextViewModel(NameSearchString);
            InstrumentFilterData = new Resources.Components.DataGridFilter.FilterCheckBoxViewModel(Instruments, false);
            ChipFilterData = new Resources.Components.DataGridFilter.FilterCheckBoxViewModel(Chips,true);

            DateFilterData.OnFilterApplied += FilterApplied;
            UserFilterData.OnFilterApplied += FilterApplied;
            TypeFilterData.OnFilterApplied += FilterApplied;
            ActionFilterData.OnFilterApplied += FilterApplied;
            NameFilterData.OnFilterApplied += FilterApplied;
            InstrumentFilterData.OnFilterApplied += FilterApplied;
            ChipFilterData.OnFilterApplied += FilterApplied;
        }
        /// <summary>
        /// Refills the user list in place with one entry per identity name; the first record for a
        /// name supplies the display name. The duplicate check compares Id with IdentityName, so it
        /// relies on IdentityNameViewModel using the identity name as its Id.
        /// </summary>
        private void RefreshIdentityNameList()
        {
            IdentityNames.Clear();
            foreach (var user in _actionHistoryService.AllSolratoUsers())
            {
                if (IdentityNames.All(i => i.Id != user.IdentityName))
                {
                    IdentityNames.Add(new IdentityNameViewModel(user.IdentityName, user.FullName,true));
                }
            }
        }

        private void RefreshInstrumentList()
        {
            // Cleared and refilled in place so the instrument panel keeps its reference to the
            // same list.
            Instruments.Clear();
            foreach (var instrumentGroup in _actionHistoryService.AllInstruments())
            {
                // Each group holds the records of one instrument id. The label uses the first
                // record's name and every distinct type, for example "Name (Solrato A, B)".
                if (Instruments.All(i => (i as InstrumentSelectionViewModel)?.InstrumentId != instrumentGroup.Key))
                {
                    // Distinct removes repeated short type names. For example, three records of
                    // the same type produce a single name in the label.
                    var instrumentTypes = string.Join(", ", instrumentGroup.Select(x=> x.Type.ToShortDisplayString()).Distinct());
                    var instrument = new InstrumentSelectionViewModel(instrumentGroup.Key,instrumentGroup.First().Name + " (Solrato " + instrumentTypes + ")", instrumentTypes ,true);
                    Instruments.Add(instrument);
                }
            }
            // Appended last as the option for entries without an instrument. The panel's state for
            // it is read back in UpdateSearchCriteria.
            Instruments.Add(new IncludeNullSearchCriteria(true));
        }

        /// <summary>
        /// Builds a two-level chip tree: groups keyed by the month and year of the first dock date,
        /// newest first, each holding one entry per chip name. Two dock records for the same chip
        /// name in the same month end up in one entry whose ChipList holds both.
        /// UpdateSearchCriteria later expands that entry into both chip ids.
        /// </summary>
        private void RefreshChipList()
        {
            Chips.Clear();
            foreach (var chip in _actionHistoryService.AllChips().OrderByDescending(chip => chip.FirstDockDate))
            {
                // The group key is formatted with the current culture, so the group Ids follow the
                // user's language settings.
                var dateString = chip.FirstDockDate.ToString("MMMM yyyy", CultureInfo.CurrentCulture);

                // Finds an existing month group by the Id given to it when it was created below.
                var dateGroup = Chips.FirstOrDefault(i => i.Id == dateString);
                if (dateGroup == null)
                {
                    dateGroup = new ChipSelectionViewModel(null,dateString,true);
                    Chips.Add(dateGroup);
                }
                if (dateGroup.ChildrenList.All(i => i.Id != chip.Name))
                {
                  dateGroup.ChildrenList.Add(new ChipSelectionViewModel(chip,chip.Name, true));
                }
                else if (dateGroup.ChildrenList.First(i => i.Id == chip.Name) is ChipSelectionViewModel chipGroup)
                {
                    chipGroup.ChipList.Add(chip);
                }
            }
            // Appended after all month groups as the option for entries without a chip.
            Chips.Add(new IncludeNullSearchCriteria(true));
        }
      
        /// <summary>
        /// Rebuilds the whole filter list: the two predefined filters, then the user's saved ones.
        /// Reselecting by name goes through the SelectedFilter setter, so the reselected filter is
        /// loaded again, runs a query and is saved as the client filter. When the name is gone, the
        /// selection becomes null.
        /// </summary>
        private void RefreshFilterList()
        {
            BusyMouseCursor.Show();
            Filters.Clear();
            GenerateDefaultFilters();
            foreach (var item in _actionHistoryService.AllActionHistoryFilters(_currentUser.UserId))
            {
                Filters.Add(new ActionHistoryFilterViewModel(item));
            }
            if (SelectedFilter != null)
            {
                SelectedFilter = Filters.FirstOrDefault(item => item.Name == SelectedFilter.Name);
            }
        }
      
        /// <summary>
        /// Builds the two predefined filters as XML every time the list is refreshed, so they
        /// follow the current trees and the connected instrument. "Instrument activities" selects
        /// the Maintenance, Runs and System setup types with the Create action. "Maintenance"
        /// selects only the Maintenance type with the Create action.
        /// </summary>
        private void GenerateDefaultFilters()
        {
            XDocument xDoc = new XDocument();

            xDoc.Add(new XElement("Filter"));
            // The groups are copied with CopySearchCriteria, so writing the XML does not change
            // the selection state of the live tree.
            Resources.Components.DataGridFilter.FilterCheckBoxViewModel.AddXmlElement(xDoc.Root, "Type",new List<ISearchCriteria>(TypeFilterSearchCriteria.Where(item => item.Title == "Maintenance" || item.Title == "Runs"|| item.Title == "System setup").Select(item => CopySearchCriteria(item, true))), true);
            Resources.Components.DataGridFilter.FilterCheckBoxViewModel.AddXmlElement(xDoc.Root, "Action", new List<ISearchCriteria>(ActionFilterSearchCriteria.Where(item => item.Title == "Create").Select(item => CopySearchCriteria(item, true))), false);
            // The instrument element is added only when a connected instrument id exists and that
            // instrument is in Instruments. Otherwise ApplyFilter resets the instrument panel when
            // this filter is loaded.
            if (_instrumentConnection?.ConnectedInstrumentId!=null)
            {
                var instrument = Instruments.FirstOrDefault(item => (item as InstrumentSelectionViewModel)?.InstrumentId == _instrumentConnection.ConnectedInstrumentId) as InstrumentSelectionViewModel;
                // A minimal criterion carrying only the instrument's Id and a selected flag is
                // enough for AddXmlElement to write it.
                if (instrument != null)
                    Resources.Components.DataGridFilter.FilterCheckBoxViewModel.AddXmlElement(xDoc.Root, "Instrument", new List<ISearchCriteria> { new SearchCriteria { Id = instrument.Id, IsSelected = true, ChildrenList = new List<ISearchCriteria>() } }, true);
            }
            Filters.Add(new ActionHistoryFilterViewModel(new ActionHistoryFilter { Name = "Instrument activities", FilterData = xDoc.ToString() }) { IsPredefined=true });


            xDoc = new XDocument();

            xDoc.Add(new XElement("Filter"));
            Resources.Components.DataGridFilter.FilterCheckBoxViewModel.AddXmlElement(xDoc.Root, "Type", new List<ISearchCriteria>(TypeFilterSearchCriteria.Where(item => item.Title == "Maintenance").Select(item => CopySearchCriteria(item, true))), true);
            Resources.Components.DataGridFilter.FilterCheckBoxViewModel.AddXmlElement(xDoc.Root, "Action", new List<ISearchCriteria>(ActionFilterSearchCriteria.Where(item => item.Title == "Create").Select(item => CopySearchCriteria(item, true))), false);
            Filters.Add(new ActionHistoryFilterViewModel(new ActionHistoryFilter { Name = "Maintenance", FilterData = xDoc.ToString() }) { IsPredefined=true });
        }
        /// <summary>
        /// Makes a selected two-level copy: the top node is always selected, its direct children
        /// get isSelected, and deeper levels are dropped because each child gets an empty list.
        /// Only titles, Ids and selection flags are kept.
        /// </summary>
        private ISearchCriteria CopySearchCriteria(ISearchCriteria source, bool isSelected)
        {
            var result = new SearchCriteria(source.Title, source.Id, true, new List<ISearchCriteria>(source.ChildrenList.Select(item => new SearchCriteria(item.Title, item.Id, isSelected, new List<ISearchCriteria>()))));
            return result;
        }

        /// <summary>
        /// Handles sorting on the Time column only. It flips DateSortOrder: Ascending becomes
        /// Descending, and anything else becomes Ascending. It then reloads from the first page
        /// with the pagination reset.
        /// </summary>
        private void Sort(object args)
        {
            if (args is DataGridSortingEventArgs sortingArgs)
            {
                BusyMouseCursor.Show();

                if (sortingArgs.Column.SortMemberPath == "Time")
                {
                    // Marking the event handled stops the DataGrid from sorting just the loaded
                    // page itself, since the server-side query does the sort. Other columns are
                    // left to the grid.
                    sortingArgs.Handled = true;
                    DateFilterData.DateSortOrder = DateFilterData.DateSortOrder == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                    UpdateAuditLogList(0, false);
                }
            }
        }
        /// <summary>
        /// Same as LoadFilter but without querying or closing the menu. The constructor uses it to
        /// set the criteria before any rows are wanted.
        /// </summary>
        private void PreLoadFilter(string filterData)
        {
            XDocument document = XDocument.Parse(filterData);
            ApplyFilter(document);
            UpdateSearchCriteria();
        }

        /// <summary>
        /// Parses the XML, which throws on malformed input, then moves the panels into the criteria
        /// and fetches the first page. It does not store the client filter itself; the
        /// SelectedFilter setter does that after calling it.
        /// </summary>
        private void LoadFilter(String filterData)
        {
            XDocument document = XDocument.Parse(filterData);
            ApplyFilter(document);
            UpdateSearchCriteria();
            UpdateAuditLogList(0, false);

            IsFilterMenuOpen = false;
        }

        /// <summary>
        /// A missing element resets its panel, so loading a filter replaces the whole filter state
        /// instead of merging with the current one.
        /// </summary>
        private void ApplyFilter(XDocument document)
        {
            if (document.Root?.Element("Date") != null)
            {
                DateFilterData.ReadFromXml(document.Root.Element("Date"));
            }
            else
            {
                DateFilterData.ResetFilter();
            }
            if (document.Root?.Element("User") != null)
            {
                UserFilterData.ReadFromXml(document.Root.Element("User"));
            }
            else
            {
                UserFilterData.ResetFilter();
            }
            if (document.Root?.Element("Type") != null)
            {
                TypeFilterData.ReadFromXml(document.Root.Element("Type"));
            }
            else
            {
                TypeFilterData.ResetFilter();
            }
            if (document.Root?.Element("Action") != null)
            {
                ActionFilterData.ReadFromXml(document.Root.Element("Action"));
            }
            else
            {
                ActionFilterData.ResetFilter();
            }
            if (document.Root?.Element("Name") != null)
            {
                NameFilterData.ReadFromXml(document.Root.Element("Name"));
            }
            else
            {
                NameFilterData.ResetFilter();
            }
            if (document.Root?.Element("Instrument") != null)
            {
                InstrumentFilterData.ReadFromXml(document.Root.Element("Instrument"));
            }
            else
            {
                InstrumentFilterData.ResetFilter();
            }
            if (document.Root?.Element("Chip") != null)
            {
                ChipFilterData.ReadFromXml(document.Root.Element("Chip"));
            }
            else
            {
                ChipFilterData.ResetFilter();
            }
        }

        /// <summary>
        /// Acts only when given a filter view model and the user confirms with Remove. If the
        /// deleted filter is the selected one, all panels are cleared first, which also saves the
        /// client filter and reloads the rows. The list is then rebuilt from the service.
        /// </summary>
        private void DeleteFilter(object args)
        {
            if (args is ActionHistoryFilterViewModel vm && _dialogService.ShowMessageBox($"Are you sure you want to remove filter '{vm.Name}'?",
                new[]
                {
                    new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false),
                    new DialogCommandButtonViewModel("Remove", DialogResponse.Yes, false, true)
                }, DialogImage.Question) == DialogResponse.Yes)
            {
                _actionHistoryService.DeleteFilter(vm.Model.Id);
                if (SelectedFilter == vm)
                    ClearFilters();
                RefreshFilterList();
            }
        }

        /// <summary>
        /// HasErrors covers the whole view model, but only ValidateNewFilterName adds errors in
        /// this class.
        /// </summary>
        private bool CanSaveFilter()
        {
            return !HasErrors;
        }

        /// <summary>
        /// The current panel state is captured before RefreshFilterList, because the refresh can
        /// reassign SelectedFilter and load that filter's stored data into the panels.
        /// </summary>
        private void SaveFilter()
        {
            var filterData = GetCurrentFilterData();

            ValidateNewFilterName();
            if (!HasErrors)
            {
                BusyMouseCursor.Show();
                RefreshFilterList();

                // Filters includes the two predefined entries, so the check stops at ten entries
                // in total, for example two predefined plus eight saved. It applies before
                // deciding between replacing and adding.
                if (Filters.Count > 9)
                {
                    _dialogService.ShowMessageBoxInfo("You have reached the limit of 10 saved filters");
                    return;
                }

                // Names are matched exactly and case-sensitively against every entry, including
                // the predefined names.
                var filter = Filters.FirstOrDefault(item => item.Name == NewFilterName);
                if (filter != null)
                {
                    if (_dialogService.ShowMessageBox($"Do you want to replace filter '{NewFilterName}'?",
                            new[]
                            {
                                new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false),
                                new DialogCommandButtonViewModel("Replace", DialogResponse.Yes, false, true)
                            }, DialogImage.Question) == DialogResponse.Yes)
                    {
                        // After updating, the list is reloaded and the filter is selected by name,
                        // which loads it and stores it as the client filter.
                        _actionHistoryService.UpdateFilterData(filter.Model.Id, filterData);
                        RefreshFilterList();

                        SelectedFilter = Filters.FirstOrDefault(item => item.Name == NewFilterName);
                        // Assigning an empty name runs validation, which adds the "Name cannot be
                        // empty" error. Saving stays disabled until a new name is typed.
                        NewFilterName = "";
                    }
                }
                else
                {
                    // New filters belong to the current user, matching the user id used by
                    // RefreshFilterList to read them back.
                    _actionHistoryService.AddFilter(NewFilterName, filterData, _currentUser.UserId);
                    RefreshFilterList();

                    SelectedFilter = Filters.FirstOrDefault(item => item.Name == NewFilterName);
                    NewFilterName = "";
                }
            }
        }

        /// <summary>
        /// Writes all seven panels under one Filter root. This is the same element layout that
        /// ApplyFilter reads, so the two must stay in step.
        /// </summary>
        private string GetCurrentFilterData()
        {
            XDocument xDoc = new XDocument();

            xDoc.Add(new XElement("Filter"));
            DateFilterData.AddXmlElement(xDoc.Root, "Date");
            UserFilterData.AddXmlElement(xDoc.Root, "User");
            TypeFilterData.AddXmlElement(xDoc.Root, "Type");
            ActionFilterData.AddXmlElement(xDoc.Root, "Action");
            NameFilterData.AddXmlElement(xDoc.Root, "Name");
            InstrumentFilterData.AddXmlElement(xDoc.Root, "Instrument");
            ChipFilterData.AddXmlElement(xDoc.Root, "Chip");

            return xDoc.ToString();

        }

        /// <summary>
        /// Clearing SelectedFilter first avoids loading a saved filter. Resetting every panel then
        /// returns the view to the default criteria, which are stored as the client filter before
        /// the first page is reloaded.
        /// </summary>
        private void ClearFilters()
        {
            BusyMouseCursor.Show();

            SelectedFilter = null;
            IsFilterMenuOpen = false;

            DateFilterData.ResetFilter();
            UserFilterData.ResetFilter();
            TypeFilterData.ResetFilter();
            ActionFilterData.ResetFilter();
            NameFilterData.ResetFilter();
            InstrumentFilterData.ResetFilter();
            ChipFilterData.ResetFilter();

            SaveClientFilter();
            UpdateSearchCriteria();
            UpdateAuditLogList(0, false);
        }

        /// <summary>
        /// The setter validates "" and adds the empty-name error whenever the value changes.
        /// Removing that error right after, plus a forced notification, leaves an empty field with
        /// no visible error.
        /// </summary>
        private void ClearFilterName()
        {
            NewFilterName = "";
            RemoveError(() => NewFilterName);
            RaisePropertyChanged(() => NewFilterName);
        }

        /// <summary>
        /// Any manual panel change drops the saved-filter selection, so the list no longer shows a
        /// filter that no longer matches. The new state is applied, the first page is loaded, and
        /// the state is stored on the client.
        /// </summary>
        private void FilterApplied(object sender, EventArgs args)
        {
            SelectedFilter = null;
            UpdateSearchCriteria();
            UpdateAuditLogList(0, false);
            SaveClientFilter();
        }

        /// <summary>
        /// Prints without asking when the total is under 200. At 200 or more, the user must confirm
        /// with Continue.
        /// </summary>
        private void Print()
        {
            if (PaginationViewModel.TotalNumberOfItems < 200 ||
                _dialogService.ShowMessageBox($"Exporting {PaginationViewModel.TotalNumberOfItems} rows may be slow. Do you want to continue?",
                    new[]
                    {
                        new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false),
                        new DialogCommandButtonViewModel("Continue", DialogResponse.Yes, false, true)
                    }, DialogImage.Question) == DialogResponse.Yes)
            {
                ActionHistoryPrintFactory.Print(this, "Action history", true);
            }
        }

        /// <summary>
        /// Collects instruments and chips for the user-defined action dialog. Each list starts with
        /// an entry wrapping null, which stands for no selection and is also the preselected item.
        /// </summary>
        private void ShowAddUserDefinedActionDialog()
        {
            List<InstrumentComboboxSelectionViewModel> instruments = new List<InstrumentComboboxSelectionViewModel>{ new InstrumentComboboxSelectionViewModel(null)};
            foreach (var instrumentGroup in _actionHistoryService.AllInstruments())
            {
                // Instruments are deduplicated by group key; the leading null entry compares as
                // null and never matches a key.
                if (instruments.All(i => i?.Instrument?.InstrumentId != instrumentGroup.Key))
                {
                    instruments.Add(new InstrumentComboboxSelectionViewModel(instrumentGroup.ToList()));
                }
            }
            List<ChipComboboxSelectionViewModel> chips = new List<ChipComboboxSelectionViewModel>{ new ChipComboboxSelectionViewModel(null)};
            // Chips are sorted newest first, so when a name repeats, the entry kept for that name
            // comes from its newest dock record.
            foreach (var chip in _actionHistoryService.AllChips().OrderByDescending(chip => chip.FirstDockDate))
            {
                if (chips.All(i => i?.Chip?.Name != chip.Name))
                {
                    chips.Add(new ChipComboboxSelectionViewModel(chip));
                }
            }

            var viewModel = new AddUserDefinedActionDialogViewModel(_dialogService) { Chips = chips, Instruments = instruments };
            viewModel.SelectedChip = viewModel.Chips.FirstOrDefault();
            viewModel.SelectedInstrument = viewModel.Instruments.FirstOrDefault();
            _dialogService.ShowModalDialog(viewModel);

            // Anything other than OK, including closing the dialog, adds nothing.
            if (viewModel.Result != DialogResponse.OK)
            {
                return;
            }
            // Choosing the null entries passes null instrument and chip through ?.; the list is
            // then reloaded from the first page so the new entry can appear.
            _actionHistoryService.AddUserDefinedAction(viewModel.Comment, _currentUser.UserId,viewModel.SelectedInstrument?.Instrument,viewModel.SelectedChip?.Chip);
            UpdateAuditLogList(0, false);
        }

        /// <summary>
        /// Shared by the SelectedItem setter and ToggleRowExpandedCommand; does nothing when no row
        /// is selected.
        /// </summary>
        private void ToggleRowExpanded()
        {
            if (SelectedItem != null)
            {
                SelectedItem.IsDetailsExpanded = !SelectedItem.IsDetailsExpanded;
            }
        }

        /// <summary>
        /// Copies the panel state into the eleven criteria objects; it must run before any query
        /// for a change to take effect. Kinds that a filter cannot apply to are switched off
        /// through IsEnabled rather than given data.
        /// </summary>
        private void UpdateSearchCriteria()
        {
            // The name is applied only when the name panel is active and has a string. Seven kinds
            // get a name criterion; user, client version, user-defined and signature setting
            // entries are handled by includeEmptyName further down.
            if (NameFilterData.IsFilterApplied && NameSearchString.FilterString != null)
            {
                ActionHistoryRunSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryRunSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryEvaluationSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryEvaluationSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryMethodTemplateSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryMethodTemplateSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryPublishedProcedureSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryPublishedProcedureSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryEvaluationTemplateSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryEvaluationTemplateSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryFolderSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryFolderSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
                ActionHistoryPredictionModelSearchCriteria.NameCriteria.Selected = true;
                ActionHistoryPredictionModelSearchCriteria.NameCriteria.Data = NameSearchString.FilterString;
            }
            else
            {
                BusyMouseCursor.Show();
                ActionHistoryRunSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryEvaluationSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryMethodTemplateSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryPublishedProcedureSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryEvaluationTemplateSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryFolderSearchCriteria.NameCriteria.Selected = false;
                ActionHistoryPredictionModelSearchCriteria.NameCriteria.Selected = false;
            }

            if (ChipFilterData.IsFilterApplied)
            {
                ActionHistoryRunSearchCriteria.ChipIdCriteria.Selected = true;
                ActionHistoryUserDefinedSearchCriteria.ChipIdCriteria.Selected = true;
                // Selected chip entries are flattened across month groups into chip ids. Because
                // an entry may hold several dock records, one checkbox can contribute several ids.
                var chipList = Chips.SelectMany(dateGroup => dateGroup.ChildrenList.Where(item => item.IsSelected).SelectMany(chip => chip is ChipSelectionViewModel chipSelectionViewModel ? chipSelectionViewModel.ChipList.Select(item => item.ChipId) : null)).ToList();
                ActionHistoryRunSearchCriteria.ChipIdCriteria.Data = chipList;
                ActionHistoryUserDefinedSearchCriteria.ChipIdCriteria.Data = chipList;
            }
            else
            {
                ActionHistoryRunSearchCriteria.ChipIdCriteria.Selected = false;
                ActionHistoryUserDefinedSearchCriteria.ChipIdCriteria.Selected = false;
            }

            // Only run and user-defined entries carry chip or instrument ids, so only those two
            // criteria get id lists.
            if (InstrumentFilterData.IsFilterApplied)
            {
                ActionHistoryRunSearchCriteria.InstrumentIdCriteria.Selected = true;
                ActionHistoryUserDefinedSearchCriteria.InstrumentIdCriteria.Selected = true;
                // The type check leaves out the trailing empty-instrument option, whose state is
                // read separately below.
                var instrumentIdList = Instruments.Where(x => x.IsSelected && x is InstrumentSelectionViewModel).Select(x => ((InstrumentSelectionViewModel)x).InstrumentId).ToList();
                ActionHistoryRunSearchCriteria.InstrumentIdCriteria.Data = instrumentIdList;
                ActionHistoryUserDefinedSearchCriteria.InstrumentIdCriteria.Data = instrumentIdList;
            }
            else
            {
                ActionHistoryRunSearchCriteria.InstrumentIdCriteria.Selected = false;
                ActionHistoryUserDefinedSearchCriteria.InstrumentIdCriteria.Selected = false;
            }

            // The user filter applies to every kind, so the same list of identity names goes to
            // all eleven criteria.
            if (UserFilterData.IsFilterApplied)
            {
                SetIdentityNameCriteriaSelected(true);
                var identityNameList = IdentityNames.Where(x => x.IsSelected).Select(x => (x as IdentityNameViewModel)?.IdentityName).ToList();
                ActionHistoryRunSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryUserSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryEvaluationSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryAllowedClientVersionSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryFolderSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryEvaluationTemplateSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryPublishedProcedureSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryMethodTemplateSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryUserDefinedSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistorySignatureConfigSearchCriteria.IdentityNameCriteria.Data = identityNameList;
                ActionHistoryPredictionModelSearchCriteria.IdentityNameCriteria.Data = identityNameList;
            }
            else
            {
                SetIdentityNameCriteriaSelected(false);
            }


            // The date filter follows DateFilterRange.HasValue, not the panel's IsFilterApplied.
            if (DateFilterRange.HasValue)
            {
                SetDateSearchCriteriaSelected(true);

                // An open end becomes MinValue or MaxValue. For example, a range with only a From
                // value becomes [From, MaxValue].
                var dateSearchCriteriaData = new DoubleDate(DateFilterRange.ActualFrom  != null ? DateFilterRange.ActualFrom.Value : DateTimeOffset.MinValue, DateFilterRange.ActualTo != null ? DateFilterRange.ActualTo.Value : DateTimeOffset.MaxValue);
                ActionHistoryRunSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryUserSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryEvaluationSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryEvaluationTemplateSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryAllowedClientVersionSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryFolderSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryPublishedProcedureSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryMethodTemplateSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryUserDefinedSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistorySignatureConfigSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
                ActionHistoryPredictionModelSearchCriteria.DateCriteria.Data = dateSearchCriteriaData;
            }
            else
            {
                SetDateSearchCriteriaSelected(false);
            }

            // Each flag is true only when its panel is active and its no-value option has been
            // cleared. For example, clearing the empty-instrument option makes
            // includeEmptyInstrument true, which hides the kinds that never carry an instrument.
            var includeEmptyInstrument = InstrumentFilterData.IsFilterApplied && Instruments.Any(item => item is IncludeNullSearchCriteria && !item.IsSelected);
            var includeEmptyChip = ChipFilterData.IsFilterApplied && Chips.Any(item => item is IncludeNullSearchCriteria && !item.IsSelected);
            var includeEmptyName = NameFilterData.IsFilterApplied && !NameSearchString.IncludeNull;
            var includeEmptyType = TypeFilterData.IsFilterApplied ? TypeFilterSearchCriteria.Any(item => item is IncludeNullSearchCriteria && !item.IsSelected) : false;

            // When entries without an instrument or chip are excluded, the kinds that have neither
            // field are disabled. They are re-enabled only while the type panel is inactive; with
            // an active type panel, this method leaves their IsEnabled as it is.
            if (includeEmptyInstrument || includeEmptyChip)
            {
                ActionHistoryMethodTemplateSearchCriteria.IsEnabled = false;
                ActionHistoryEvaluationSearchCriteria.IsEnabled = false;
                ActionHistoryEvaluationTemplateSearchCriteria.IsEnabled = false;
                ActionHistoryFolderSearchCriteria.IsEnabled = false;
                ActionHistoryPublishedProcedureSearchCriteria.IsEnabled = false;
                ActionHistoryPredictionModelSearchCriteria.IsEnabled = false;
            }
            else if (!TypeFilterData.IsFilterApplied)
            {
                ActionHistoryMethodTemplateSearchCriteria.IsEnabled = true;
                ActionHistoryEvaluationSearchCriteria.IsEnabled = true;
                ActionHistoryEvaluationTemplateSearchCriteria.IsEnabled = true;
                ActionHistoryFolderSearchCriteria.IsEnabled = true;
                ActionHistoryPublishedProcedureSearchCriteria.IsEnabled = true;
                ActionHistoryPredictionModelSearchCriteria.IsEnabled = true;
            }
            // User-defined entries can carry an instrument and a chip, so they get has-chip and
            // has-instrument flags instead of being disabled. They are disabled only when entries
            // without a name are excluded.
            ActionHistoryUserDefinedSearchCriteria.IsHasChipCriteriaIncluded = includeEmptyChip;
            ActionHistoryUserDefinedSearchCriteria.IsHasInstrumentCriteriaIncluded = includeEmptyInstrument;
            ActionHistoryUserDefinedSearchCriteria.IsEnabled = !includeEmptyName;

            // User sessions have no type, instrument, chip or name, so any of the four exclusions
            // hides them.
            if (includeEmptyType || includeEmptyInstrument || includeEmptyChip || includeEmptyName)
            {
                ActionHistoryUserSearchCriteria.IsEnabled = false;

            }
            else
            {
                ActionHistoryUserSearchCriteria.IsEnabled = true;
            }

            // Set from IncludeNull even when the name panel is inactive.
            ActionHistoryRunSearchCriteria.IsHasNameCriteriaIncluded = !NameSearchString.IncludeNull;
            ActionHistoryRunSearchCriteria.IsEmptyChipIdCriteriaIncluded = !includeEmptyChip;

            // Client version and signature setting entries are not affected by the type exclusion,
            // unlike user sessions.
            if (includeEmptyInstrument || includeEmptyChip || includeEmptyName)
            {
                ActionHistoryAllowedClientVersionSearchCriteria.IsEnabled = false;
                ActionHistorySignatureConfigSearchCriteria.IsEnabled = false;
            }
            else
            {
                ActionHistoryAllowedClientVersionSearchCriteria.IsEnabled = true;
                ActionHistorySignatureConfigSearchCriteria.IsEnabled = true;
            }
        }

        /// <summary>
        /// Applies to all eleven criteria so the date filter is switched on or off for every kind
        /// together.
        /// </summary>
        private void SetDateSearchCriteriaSelected(bool isSelected)
        {
            ActionHistoryRunSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryEvaluationSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryEvaluationTemplateSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryAllowedClientVersionSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryUserSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryFolderSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryPublishedProcedureSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryMethodTemplateSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryUserDefinedSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistorySignatureConfigSearchCriteria.DateCriteria.Selected = isSelected;
            ActionHistoryPredictionModelSearchCriteria.DateCriteria.Selected = isSelected;
        }

        /// <summary>
        /// Applies to all eleven criteria, matching the identity name lists given out in
        /// UpdateSearchCriteria.
        /// </summary>
        private void SetIdentityNameCriteriaSelected(bool isSelected)
        {
            ActionHistoryRunSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryUserSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryEvaluationSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryEvaluationTemplateSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryAllowedClientVersionSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryFolderSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryPublishedProcedureSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryMethodTemplateSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryUserDefinedSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistorySignatureConfigSearchCriteria.IdentityNameCriteria.Selected = isSelected;
            ActionHistoryPredictionModelSearchCriteria.IdentityNameCriteria.Selected = isSelected;
        }

        /// <summary>
        /// Removes the old error first so the field carries at most one message. Null or empty
        /// gives the empty-name error and stops. For example, a 26-character name gets the length
        /// error, while a 25-character name passes.
        /// </summary>
        public void ValidateNewFilterName()
        {
            RemoveError(() => NewFilterName);
            if (string.IsNullOrEmpty(_newFilterName))
            {
                AddError(() => NewFilterName, "Name cannot be empty");
                return;
            }
            if (NewFilterName.Length > 25)
                AddError(() => NewFilterName, "Name cannot exceed 25 characters");
        }

        private void PageChanged(object sender, EventArgs e)
        {
            // Pages count from 1. For example, page 3 with a page size of 50 skips 100 rows.
            // keepPage stays true so pagination does not jump back.
            int skip = (PaginationViewModel.ShownPage - 1) * PaginationViewModel.SelectedChoice.Size;
            UpdateAuditLogList(skip, true);
        }

        private void UpdateAuditLogList(int skipItems, bool keepPage)
        {
            // Uses the page size currently chosen in the pagination panel.
            Rows = GetRows(skipItems, PaginationViewModel.SelectedChoice.Size, keepPage);
        }

        /// <summary>
        /// Fetches one page and turns each result into a row view model. The pagination total is
        /// updated from the service's total count after all rows are built.
        /// </summary>
        private List<ActionHistoryRowViewModel> GetRows(int skipItems, int size, bool keepPage)
        {
            List<ActionHistoryRowViewModel> result = new List<ActionHistoryRowViewModel>();
            PagedList<ActionHistoryResult> auditLogPagedList = GetAuditLogPagedList(skipItems, size);

            foreach (var actionHistory in auditLogPagedList.Items)
            {
                // Defaults to true when the entry has no instrument; otherwise it depends on the
                // instrument's series.
                var instrumentCanShowRunsInControl = true;
                if (actionHistory?.Instrument != null)
                {
                    instrumentCanShowRunsInControl = IsInstrumentTypeSupportedInControlSoftwareToDisplayRuns(actionHistory.Instrument.Type);
                }

                var actionHistoryRowViewModel = new ActionHistoryRowViewModel(_navigator, _applicationNavigator, _dialogService, _actionHistoryService,
                    instrumentCanShowRunsInControl)
                {
                    ActionHistoryListItemType = CreateAuditLogListType(actionHistory),
                    Name = actionHistory.Name ?? "N/A",
                    ItemId = actionHistory.ItemId,
                    ItemType = actionHistory.ItemType,
                    EventType = actionHistory.EventType,
                    EventTypeText = CreateEventTypeText(actionHistory.EventType),
                    Time = actionHistory.Time.LocalDateTime,
                    DetailsItems = CreateDetailsItems(actionHistory),
                    BeforeValue = actionHistory.BeforeValue,
                    AfterValue = actionHistory.AfterValue,
                    BeforeFolderId = actionHistory.BeforeFolderId,
                    AfterFolderId = actionHistory.AfterFolderId,
                    IdentityName = actionHistory.User != null ? actionHistory.User.FullName : actionHistory.IdentityName,
                    IdentityId = actionHistory.User != null ? actionHistory.IdentityName : "SQL authentication",
                    BeforeFolderPath = actionHistory.BeforeFolderPath,
                    AfterFolderPath = actionHistory.AfterFolderPath,
                    InstrumentName = actionHistory.Instrument != null ? actionHistory.Instrument.Name : "N/A",
                    InstrumentTypeAsString = actionHistory.Instrument != null ? actionHistory.Instrument.Type.ToDisplayString() : null,
                    InstrumentType = actionHistory.Instrument?.Type,
                    RunType = actionHistory.RunType,
                    ChipName = actionHistory.Chip != null ? actionHistory.Chip.Name : "N/A",
                    Chip = actionHistory.Chip,
                    UnDockedChip = actionHistory.UnDockedChip,
                    IsRegulated = actionHistory.IsGxpMode
                };
                // The menu is built after the initializer because GenerateActionMenu asks the
                // finished row whether each action is allowed.
                actionHistoryRowViewModel.ActionMenuItems = GenerateActionMenu(actionHistoryRowViewModel, actionHistory);
                result.Add(actionHistoryRowViewModel);
            }

            // With keepPage false, as used by filter changes and sorting, the pagination panel may
            // return to the first page.
            PaginationViewModel.SetTotalNumberOfItems(auditLogPagedList.TotalCount, keepPage);

            return result;
        }

        /// <summary>
        /// Builds the row's action menu. The order of additions matters, because OpenDefaultAction
        /// runs the first entry on double-click.
        /// </summary>
        private List<ActionHistoryActionMenuItem> GenerateActionMenu(ActionHistoryRowViewModel row, ActionHistoryResult result)
        {
            List<ActionHistoryActionMenuItem> actionMenuItems = new List<ActionHistoryActionMenuItem>();
            // A run with no RunType gives null here, which is not equal to
            // ImmobilizationCheckpoint.
            bool isImmobilizationRun = result.RunType?.ApplicationType == RunTypeEnumeration.ImmobilizationCheckpoint;

            // The "open in" entries need an existing item, so they are skipped for an empty ItemId
            // and for deleted items.
            if (!(result.ItemId == Guid.Empty || result.EventType == AuditEventResultType.Deleted))
            {
                switch (result.ItemType)
                {
                    case AuditResultItemType.Method:
                        actionMenuItems.Add(new ActionHistoryActionMenuItem("Control software", row.OpenInControl, row.AllowOpenInControl(),row.GetDisabledActionTooltip()));
                        break;
                    case AuditResultItemType.PublishedProcedure:
                        actionMenuItems.Add(new ActionHistoryActionMenuItem("Control software", row.OpenInControl, row.AllowOpenInControl(), row.GetDisabledActionTooltip()));
                        actionMenuItems.Add(new ActionHistoryActionMenuItem("Evaluation software", row.OpenInEvaluation, row.AllowOpenInEvaluation(), row.GetDisabledActionTooltip()));
                        break;
                    case AuditResultItemType.Run:
                        // IsServiceMode != false is true both in service mode and with no
                        // connection. So a run that requires service mode keeps its entries unless
                        // a connection reports service mode off.
                        if (!isImmobilizationRun && (!(result.RunType?.ServiceModeRequired ?? false)
                            || _instrumentConnection?.IsServiceMode != false))
                        {
                            actionMenuItems.Add(new ActionHistoryActionMenuItem("Control software", row.OpenInControl, row.AllowOpenInControl(), row.GetDisabledActionTooltip()));
                            actionMenuItems.Add(new ActionHistoryActionMenuItem("Evaluation software", row.OpenInEvaluation, row.AllowOpenInEvaluation(), row.GetDisabledActionTooltip()));
                        }
                        break;
                    case AuditResultItemType.Evaluation:
                    case AuditResultItemType.EvaluationMethod:
                        actionMenuItems.Add(new ActionHistoryActionMenuItem("Evaluation software", row.OpenInEvaluation, row.AllowOpenInEvaluation(), row.GetDisabledActionTooltip()));
                        break;
                }
            }

            // The same service-mode rule hides folder entries for runs that require service mode.
            if (result.ItemType != AuditResultItemType.Run || !(result.RunType?.ServiceModeRequired ?? false) || _instrumentConnection?.IsServiceMode != false)
            {
                // Both folder ids present describes a move and offers both folders. Only an
                // AfterFolderId offers a single "Folder" entry that selects the item. Evaluation
                // methods get no folder entry.
                if (result.BeforeFolderId != null && result.AfterFolderId != null && result.ItemType != AuditResultItemType.EvaluationMethod)
                {
                    actionMenuItems.Add(new ActionHistoryActionMenuItem("Before Folder", row.OpenBeforeFolder, row.AllowOpenFolder(), ""));
                    actionMenuItems.Add(new ActionHistoryActionMenuItem("After Folder", row.OpenAfterFolder, row.AllowOpenFolder(), ""));
                }
                else if (result.AfterFolderId != null && result.ItemType != AuditResultItemType.EvaluationMethod)
                {
                    actionMenuItems.Add(new ActionHistoryActionMenuItem("Folder", row.SelectItem, row.AllowOpenFolder(), row.GetDisabledActionTooltip()));
                }
            }

            // Chip entries are always enabled, unlike the "open in" entries.
            if (result.Chip != null)
            {
                actionMenuItems.Add(new ActionHistoryActionMenuItem("Chip information", row.ViewChipInfo, true, row.GetDisabledActionTooltip()));
            }

            if (result.UnDockedChip != null)
            {
                actionMenuItems.Add(new ActionHistoryActionMenuItem("Undocked chip information", row.ViewUnDockedChipInfo, true, row.GetDisabledActionTooltip()));
            }

            if (isImmobilizationRun)
            {
                // The checkpoint view is offered only for a run in the Ready state that was not
                // deleted.
                if (result.ActivityHistory?.State == RunState.Ready && result.EventType != AuditEventResultType.Deleted)
                {
                    actionMenuItems.Add(new ActionHistoryActionMenuItem("Immobilization checkpoint", row.ViewImmobilizationCheckpoint, true,row.GetDisabledActionTooltip()));
                }

            }

            return actionMenuItems;
        }

        /// <summary>
        /// Produces the same labels as the action filter checkboxes; both update events map to
        /// "Update". Printed has a label but no checkbox, and any other value gives "Unknown".
        /// </summary>
        private static string CreateEventTypeText(AuditEventResultType auditLogEventType)
        {
            switch (auditLogEventType)
            {
                case AuditEventResultType.Created:
                    return "Create";
                case AuditEventResultType.Deleted:
                    return "Remove";
                case AuditEventResultType.Imported:
                    return "Import";
                case AuditEventResultType.Login:
                    return "Log in";
                case AuditEventResultType.Logout:
                    return "Log out";
                case AuditEventResultType.Signature:
                    return "Signature";
                case AuditEventResultType.UpdateDefinition:
                case AuditEventResultType.UpdateDescription:
                    return "Update";
                case AuditEventResultType.UpdateFolder:
                    return "Move";
                case AuditEventResultType.UpdateName:
                    return "Rename";
                case AuditEventResultType.Exported:
                    return "Export";
                case AuditEventResultType.Printed:
                    return "Print";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// The regulated flag takes precedence for runs and evaluations. Methods are described by
        /// their template type, and users show "N/A".
        /// </summary>
        private static string CreateAuditLogListType(ActionHistoryResult actionHistory)
        {
            switch (actionHistory.ItemType)
            {
                case AuditResultItemType.User:
                    return "N/A";
                case AuditResultItemType.Run:
                    return actionHistory.IsGxpMode ? "Regulated run" : RunTypeToString(actionHistory.RunType);
                case AuditResultItemType.Evaluation:
                    return actionHistory.IsGxpMode ? "Regulated evaluation" : ItemTypeToString(actionHistory.ItemType);
                case AuditResultItemType.Method:
                    return MethodTemplateTypeToString(actionHistory.MethodTemplateType);
                default:
                    return ItemTypeToString(actionHistory.ItemType);
            }
        }

        /// <summary>
        /// Chooses detail lines by event type, then by item type. Any combination not listed
        /// returns an empty list, and the row then shows no details.
        /// </summary>
        private List<DetailsViewModel> CreateDetailsItems(ActionHistoryResult actionHistory)
        {
            var result = new List<DetailsViewModel>();

            switch (actionHistory.EventType)
            {
                case AuditEventResultType.Created:
                case AuditEventResultType.Imported:
                    switch (actionHistory.ItemType)
                    {
                        case AuditResultItemType.Folder:
                        case AuditResultItemType.Method:
                        case AuditResultItemType.EvaluationMethod:
                            result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            break;
                        case AuditResultItemType.Run:
                            if (actionHistory.ActivityHistory != null)
                            {
                                // Only immobilization checkpoint runs make an extra provider call
                                // per row for a result text. An empty or null text adds no line.
                                if (actionHistory.RunType.ApplicationType == RunTypeEnumeration.ImmobilizationCheckpoint)
                                {
                                    var resultDetails = _resultDetailsProvider.GetResultDetails(actionHistory.ItemId, RunTypeEnumeration.ImmobilizationCheckpoint);
                                    if (resultDetails != null && !string.IsNullOrEmpty(resultDetails.Text))
                                    {
                                        result.Add(new DetailsViewModel("Result", resultDetails.Text));
                                    }
                                }

                                // The "g" format writes the enum member name, or the number when
                                // the value is not a defined member.
                                result.Add(new DetailsViewModel("Status", actionHistory.ActivityHistory.State.ToString("g"), actionHistory.ActivityHistory.State));
                                if (actionHistory.ActivityHistory.State == RunState.Failed)
                                {
                                    result.Add(new DetailsViewModel("Error Code", actionHistory.ActivityHistory.ExitCode ?? ""));
                                    // If the description starts with the exit code, that
                                    // many characters plus one separator are cut from the start.
                                    // For example, code "E12" with "E12 Pump stalled" gives "Pump
                                    // stalled".
                                    var errorDescriptionStart = actionHistory.ActivityHistory.ExitCode != null && actionHistory.ActivityHistory.ErrorDescription != null && actionHistory.ActivityHistory.ErrorDescription.StartsWith(actionHistory.ActivityHistory.ExitCode, StringComparison.Ordinal) ? Math.Min(actionHistory.ActivityHistory.ExitCode.Length + 1, actionHistory.ActivityHistory.ErrorDescription.Length) : 0;
                                    result.Add(new DetailsViewModel("Error Description", actionHistory.ActivityHistory.ErrorDescription != null ? actionHistory.ActivityHistory.ErrorDescription.Substring(errorDescriptionStart) : ""));
                                }

                                // For dock and undock runs, both chips are listed when present, so
                                // one chip change can show both the removed and the inserted chip.
                                if (actionHistory.RunType.ApplicationType == RunTypeEnumeration.DockChip ||
                                    actionHistory.RunType.ApplicationType == RunTypeEnumeration.UndockChip)
                                {
                                    if (actionHistory.UnDockedChip != null)
                                    {
                                        result.Add(new DetailsViewModel("Undock chip", actionHistory.UnDockedChip.Name));
                                    }
                                    if (actionHistory.Chip != null)
                                    {
                                        result.Add(new DetailsViewModel("Dock chip", actionHistory.Chip?.Name));
                                    }
                                }
                            }

                            if (actionHistory.IsGxpMode)
                            {
                                if (actionHistory.VersionNumber != null)
                                {
                                    result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber.Value.ToString()));
                                }
                            }
                            if (!string.IsNullOrEmpty(actionHistory.AfterFolderPath))
                            {
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            break;

                        case AuditResultItemType.PublishedProcedure:
                            // A missing version number leaves out the Revision line, but Comment
                            // and Folder are always added.
                            if (actionHistory.VersionNumber != null)
                            {
                                result.Add(new DetailsViewModel("Revision", actionHistory.VersionNumber.Value.ToString()));
                            }
                            result.Add(new DetailsViewModel("Comment", actionHistory.AfterValue));
                            result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            break;

                        case AuditResultItemType.Evaluation:
                            if (actionHistory.IsGxpMode)
                            {
                                result.Add(new DetailsViewModel("Version", GetEvaluationVersionString(actionHistory)));
                                result.Add(new DetailsViewModel("Comment", actionHistory.AfterValue));
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            else
                            {
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            break;

                        case AuditResultItemType.NewSoftwareVersion:
                            AddNewSoftwareDetails(actionHistory, result);
                            break;
                        case AuditResultItemType.UserDefined:
                            result.Add(new DetailsViewModel("Comment", actionHistory.AfterValue));
                            break;
                        case AuditResultItemType.PredictionModel:
                            if (actionHistory.VersionNumber.HasValue)
                                result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber.Value.ToString()));
                            break;

                    }

                    break;

                case AuditEventResultType.Signature:
                    // Signature events read Signature without a null check, so every signature
                    // result is expected to carry one.
                    result.Add(new DetailsViewModel("Signature", actionHistory.Signature.Purpose));
                    result.Add(new DetailsViewModel("Decision", actionHistory.Signature.SignatureDecision.ToString()));
                    result.Add(new DetailsViewModel("Comment", actionHistory.Signature.Comment));
                    result.Add(new DetailsViewModel("Revision", actionHistory.VersionNumber != null ? actionHistory.VersionNumber.Value.ToString() : ""));
                    if (actionHistory.AfterFolderPath != null)
                    {
                        result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                    }
                    break;
                case AuditEventResultType.Deleted:
                    switch (actionHistory.ItemType)
                    {
                        case AuditResultItemType.Folder:
                        case AuditResultItemType.Method:
                        case AuditResultItemType.Run:
                        case AuditResultItemType.EvaluationMethod:
                            result.Add(new DetailsViewModel("Folder", actionHistory.BeforeFolderPath));
                            break;

                        case AuditResultItemType.Evaluation:
                            if (actionHistory.IsGxpMode)
                            {
                                result.Add(new DetailsViewModel("Version", GetEvaluationVersionString(actionHistory)));
                                result.Add(new DetailsViewModel("Folder", actionHistory.BeforeFolderPath));
                            }
                            else
                            {
                                result.Add(new DetailsViewModel("Folder", actionHistory.BeforeFolderPath));
                            }
                            break;
                        case AuditResultItemType.PredictionModel:
                            // A deletion without a version number shows "All".
                            result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber?.ToString() ?? "All"));
                            break;

                    }

                    break;
                case AuditEventResultType.UpdateFolder:
                    switch (actionHistory.ItemType)
                    {
                        case AuditResultItemType.Folder:
                        case AuditResultItemType.Method:
                        case AuditResultItemType.Run:
                        case AuditResultItemType.EvaluationMethod:

                            result.Add(new DetailsViewModel("To folder", actionHistory.AfterFolderPath));
                            result.Add(new DetailsViewModel("From folder", actionHistory.BeforeFolderPath));
                            break;

                        case AuditResultItemType.Evaluation:
                            if (actionHistory.IsGxpMode)
                            {
                                result.Add(new DetailsViewModel("To folder", actionHistory.AfterFolderPath));
                                result.Add(new DetailsViewModel("From folder", actionHistory.BeforeFolderPath));
                                result.Add(new DetailsViewModel("Version", GetEvaluationVersionString(actionHistory)));
                            }
                            else
                            {
                                result.Add(new DetailsViewModel("To folder", actionHistory.AfterFolderPath));
                                result.Add(new DetailsViewModel("From folder", actionHistory.BeforeFolderPath));
                            }
                            break;
                    }

                    break;
                case AuditEventResultType.UpdateName:
                    switch (actionHistory.ItemType)
                    {
                        case AuditResultItemType.Folder:
                        case AuditResultItemType.Method:
                        case AuditResultItemType.Run:
                        case AuditResultItemType.EvaluationMethod:
                            result.Add(new DetailsViewModel("New name", actionHistory.AfterValue));
                            result.Add(new DetailsViewModel("Old name", actionHistory.BeforeValue));
                            result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            break;

                        case AuditResultItemType.Evaluation:
                            if (actionHistory.IsGxpMode)
                            {
                                result.Add(new DetailsViewModel("New name", actionHistory.AfterValue));
                                result.Add(new DetailsViewModel("Old name", actionHistory.BeforeValue));
                                // Here a missing version gives an empty Version line instead of
                                // leaving the line out.
                                result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber != null ? actionHistory.VersionNumber.Value.ToString() : ""));
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            else
                            {
                                result.Add(new DetailsViewModel("New name", actionHistory.AfterValue));
                                result.Add(new DetailsViewModel("Old name", actionHistory.BeforeValue));
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            break;
                        case AuditResultItemType.PredictionModel:
                            result.Add(new DetailsViewModel("New name", actionHistory.AfterValue));
                            result.Add(new DetailsViewModel("Old name", actionHistory.BeforeValue));
                            break;
                    }

                    break;
                case AuditEventResultType.UpdateDefinition:
                case AuditEventResultType.UpdateDescription:
                    switch (actionHistory.ItemType)
                    {
                        case AuditResultItemType.Method:
                        case AuditResultItemType.EvaluationMethod:
                            result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            break;
                        case AuditResultItemType.NewSoftwareVersion:
                            AddNewSoftwareDetails(actionHistory, result);
                            break;
                        case AuditResultItemType.Evaluation:
                            if (actionHistory.IsGxpMode)
                            {
                                result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber != null ? actionHistory.VersionNumber.Value.ToString() : ""));
                                result.Add(new DetailsViewModel("Comment", actionHistory.AfterValue));
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            }
                            else
                                result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                            break;

                        case AuditResultItemType.SignatureSetting:
                            result.Add(new DetailsViewModel("Comment", actionHistory.AfterValue));
                            break;
                        case AuditResultItemType.PredictionModel:
                            if (actionHistory.VersionNumber.HasValue)
                                result.Add(new DetailsViewModel("Version", actionHistory.VersionNumber.Value.ToString()));
                            result.Add(new DetailsViewModel("New value", actionHistory.AfterValue));
                            result.Add(new DetailsViewModel("Old value", actionHistory.BeforeValue));
                            break;
                    }
                    break;
                case AuditEventResultType.Exported:
                    result.Add(new DetailsViewModel("Export file", actionHistory.AfterValue));
                    result.Add(new DetailsViewModel("Folder", actionHistory.AfterFolderPath));
                    break;

                case AuditEventResultType.Login:
                case AuditEventResultType.Logout:
                    // Session events describe the client software and machine instead of an item.
                    result.Add(new DetailsViewModel("Software", actionHistory.ClientType.ToString()));
                    result.Add(new DetailsViewModel("Computer", actionHistory.MachineName));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Combines an optional version with a draft marker. For example, version 3 as a draft
        /// gives "3 (Draft)", and no version and no draft gives an empty string.
        /// </summary>
        public string GetEvaluationVersionString(ActionHistoryResult actionHistory)
        {
            return $"{(actionHistory.VersionNumber != null ? actionHistory.VersionNumber.Value.ToString() : "")}" + (actionHistory.IsDraft ? " (Draft)" : "");
        }

        /// <summary>
        /// Adds Software, an optional Type line for the new, disabled and enabled events, and
        /// Version taken from AfterValue. Other event types add no Type line.
        /// </summary>
        private void AddNewSoftwareDetails(ActionHistoryResult result, List<DetailsViewModel> details)
        {
            details.Add(new DetailsViewModel("Software", result.ClientType.ToString()));

            switch (result.AuditAllowedClientEventType)
            {
                case AuditAllowedClientResultEventType.New:
                    details.Add(new DetailsViewModel("Type", "New version"));
                    break;
                case AuditAllowedClientResultEventType.Disabled:
                    details.Add(new DetailsViewModel("Type", "Disabled"));
                    break;
                case AuditAllowedClientResultEventType.Enabled:
                    details.Add(new DetailsViewModel("Type", "Enabled"));
                    break;
            }
            details.Add(new DetailsViewModel("Version", result.AfterValue));
        }

        /// <summary>
        /// Returns an empty string for a null run type and for any application type not listed.
        /// Dock and undock both read "Change chip".
        /// </summary>
        public static string RunTypeToString(RunType runType)
        {
            string runTypeAsString = string.Empty;
            if (runType == null)
            {
                return runTypeAsString;
            }

            switch (runType.ApplicationType)
            {
                case RunTypeEnumeration.Immobilization:
                    runTypeAsString = "Immobilization run";
                    break;
                case RunTypeEnumeration.MethodBuilder:
                    runTypeAsString = "Analysis run";
                    break;
                case RunTypeEnumeration.Mdl:
                    runTypeAsString = "MDL";
                    break;
                case RunTypeEnumeration.InteractiveRun:
                    runTypeAsString = "Interactive run";
                    break;
                case RunTypeEnumeration.ToolDriver:
                    runTypeAsString = "Service run";
                    break;
                case RunTypeEnumeration.DockChip:
                    runTypeAsString = "Change chip";
                    break;
                case RunTypeEnumeration.UndockChip:
                    runTypeAsString = "Change chip";
                    break;
                case RunTypeEnumeration.SetAnalysisTemperature:
                    runTypeAsString = "Set flow cell temperature";
                    break;
                case RunTypeEnumeration.SetTrayTemperature:
                    runTypeAsString = "Set sample compartment temperature";
                    break;
                case RunTypeEnumeration.ImmobilizationCheckpoint:
                    runTypeAsString = "Immobilization checkpoint";
                    break;
            }

            return runTypeAsString;
        }

        /// <summary>
        /// Any unlisted item type gives an empty string.
        /// </summary>
        private static string ItemTypeToString(AuditResultItemType itemType)
        {
            string itemTypeAsString = "";
            switch (itemType)
            {
                case AuditResultItemType.None:
                    itemTypeAsString = "None";
                    break;
                case AuditResultItemType.User:
                    itemTypeAsString = "User";
                    break;
                case AuditResultItemType.Folder:
                    itemTypeAsString = "Folder";
                    break;
                case AuditResultItemType.Method:
                    itemTypeAsString = "Method";
                    break;
                case AuditResultItemType.Run:
                    itemTypeAsString = "Run";
                    break;
                case AuditResultItemType.Evaluation:
                    itemTypeAsString = "Evaluation";
                    break;
                case AuditResultItemType.EvaluationMethod:
                    itemTypeAsString = "Evaluation method";
                    break;
                case AuditResultItemType.PublishedProcedure:
                    itemTypeAsString = "Regulated procedure";
                    break;
                case AuditResultItemType.NewSoftwareVersion:
                    itemTypeAsString = "New software version";
                    break;
                case AuditResultItemType.UserDefined:
                    itemTypeAsString = "User defined";
                    break;
                case AuditResultItemType.SignatureSetting:
                    itemTypeAsString = "Signature setting";
                    break;
                case AuditResultItemType.PredictionModel:
                    itemTypeAsString = "Prediction model";
                    break;
            }
            return itemTypeAsString;
        }

        /// <summary>
        /// A null template type or an unlisted value gives an empty string.
        /// </summary>
        private static string MethodTemplateTypeToString(MethodTemplateType? methodTemplateType)
        {
            var result = "";

            if (methodTemplateType.HasValue)
            {
                switch (methodTemplateType.Value)
                {
                    case MethodTemplateType.Griffin:
                        result = "Griffin";
                        break;
                    case MethodTemplateType.Immobilization:
                        result = "Immobilization method";
                        break;
                    case MethodTemplateType.Mdl:
                        result = "MDL method";
                        break;
                    case MethodTemplateType.MethodRun:
                        result = "Analysis method";
                        break;
                    case MethodTemplateType.Tool:
                        result = "Tool";
                        break;
                    case MethodTemplateType.Other:
                        result = "Other";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// True for series 1 instrument types; otherwise the series 8 check decides.
        /// </summary>
        private bool IsInstrumentTypeSupportedInControlSoftwareToDisplayRuns(InstrumentType instrumentType)
        {
            bool result = false;
            result = instrumentType.IsSeries1InstrumentType();
            if (!result)
            {
                result = instrumentType.IsSeries8InstrumentType();
            }
            return result;
        }

        /// <summary>
        /// Expressions are built fresh from each criteria object's current state on every call. The
        /// arguments must follow the service method's parameter order, and the date sort direction
        /// is passed as a flag that is true for ascending.
        /// </summary>
        private PagedList<ActionHistoryResult> GetAuditLogPagedList(int skipItems, int size)
        {
            return  _actionHistoryService.GetActionHistoryPagedRows(skipItems, size,
                                        DateFilterData.DateSortOrder == ListSortDirection.Ascending,
                                            ActionHistoryRunSearchCriteria.BuildExpression(),
                                            ActionHistoryUserSearchCriteria.BuildExpression(),
                                            ActionHistoryEvaluationSearchCriteria.BuildExpression(),
                                            ActionHistoryAllowedClientVersionSearchCriteria.BuildExpression(),
                                            ActionHistoryFolderSearchCriteria.BuildExpression(),
                                            ActionHistoryEvaluationTemplateSearchCriteria.BuildExpression(),
                                            ActionHistoryPublishedProcedureSearchCriteria.BuildExpression(),
                                            ActionHistoryMethodTemplateSearchCriteria.BuildExpression(),
                                            ActionHistoryUserDefinedSearchCriteria.BuildExpression(),
                                            ActionHistorySignatureConfigSearchCriteria.BuildExpression(),
                                            ActionHistoryPredictionModelSearchCriteria.BuildExpression());
        }

        /// <summary>
        /// Stores the new mode and rebuilds the trees and panels, so the type and action panels
        /// start from newly built trees. Refresh then reloads the page and the filter list, and a
        /// selected filter is loaded again into the new panels.
        /// </summary>
        public void ServiceModeChanged()
        {
            Settings.IsServiceMode = _instrumentConnection.IsServiceMode;
            SetupFilterUiData();
            ResetFilterMenuData();
            Refresh();
        }

        public void Refresh()
        {
            // A shown page of 0 or less skips nothing, which keeps the skip count from going
            // negative.
            int skipItems = PaginationViewModel.ShownPage > 0 ? (PaginationViewModel.ShownPage - 1) * PaginationViewModel.SelectedChoice.Size : 0;

            UpdateAuditLogList(skipItems, true);
            // Runs after the page reload; a selected filter is re-applied here, which queries once
            // more.
            RefreshFilterList();
        }

        public HeaderInfo AddFlowDocumentBlock(System.Windows.Documents.FlowDocument doc)
        {
            // Fetches its own rows from the start with a size of -1, apart from the shown page;
            // this GetRows call also passes keepPage false to the pagination panel.
            var printer = new ActionHistoryPrinter(this, GetRows(0,-1,false));
            var header= printer.AddHistoryTables(doc);
            return header;
        }
        /// <summary>
        /// Loads a filter that has only an instrument element: the connected instrument is set and
        /// the no-instrument option is cleared. Every other panel is reset because its element is
        /// missing. The filter is not stored as the client filter, and the first row, if any, is
        /// selected and expanded.
        /// </summary>
        public void RefreshWithFilterOnActiveInstrument()
        {
            XDocument xDoc = new XDocument();
            xDoc.Add(new XElement("Filter",
                new XElement("Instrument", 
                    new XElement("Option", true, new XAttribute("Value", _instrumentConnection.ConnectedInstrumentId.ToString()) ),
                    new XElement("Option", false, new XAttribute("Value", "N/A"))))
                );

            LoadFilter(xDoc.ToString());
            var firstRow = Rows.FirstOrDefault();
            SelectedItem = firstRow;
        }
        /// <summary>
        /// Saves the user, instrument and chip selections as XML before the Refresh methods clear
        /// those lists, then reads them back into the refilled lists. Entries whose ids are still
        /// present keep their checked state. The date, type, action and name panels are left
        /// untouched.
        /// </summary>
        public void RefreshActionHistory()
        {
            BusyMouseCursor.Show();

            XDocument xDoc = new XDocument();

            xDoc.Add(new XElement("Filter"));
            UserFilterData.AddXmlElement(xDoc.Root, "User");
            InstrumentFilterData.AddXmlElement(xDoc.Root, "Instrument");
            ChipFilterData.AddXmlElement(xDoc.Root, "Chip");

            RefreshChipList();
            RefreshInstrumentList();
            RefreshIdentityNameList();

            if (xDoc.Root?.Element("User") != null)
            {
                UserFilterData.ReadFromXml(xDoc.Root.Element("User"));
            }
            if (xDoc.Root?.Element("Instrument") != null)
            {
                InstrumentFilterData.ReadFromXml(xDoc.Root.Element("Instrument"));
            }
            if (xDoc.Root?.Element("Chip") != null)
            {
                ChipFilterData.ReadFromXml(xDoc.Root.Element("Chip"));
            }

            UpdateSearchCriteria();
            UpdateAuditLogList(0, false);
            BusyMouseCursor.Hide();
        }

        /// <summary>
        /// Runs the first menu entry only when the row has one and it is enabled, passing this view
        /// model as the command parameter.
        /// </summary>
        private void OpenDefaultAction()
        {
            if (SelectedItem != null
                && SelectedItem.ActionMenuItems.Any()
                && SelectedItem.ActionMenuItems.First().IsEnabled)
            {
                SelectedItem.ActionMenuItems.First().Command.Execute(this);
            }
        }
    }
}
