/*
 * Hosts the concentration results table on the dashboard and relays marker, exclude and selection
 * updates to it. It builds the table view model, the group chooser and the column calculator from
 * the ConcentrationModel. The constructor stores its dependencies and then calls CreateTable,
 * which creates the marker assignment view model, subscribes to model events and runs UpdateTable.
 * Later calls to UpdateTable replace the table and chooser with fresh instances. Methods that
 * dereference Table or GroupChooser with ! rely on that constructor call having set them.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class DashboardTableViewModel : DashboardElementContentViewModelBase
    {
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IMarkersUpdatedCallback _markersUpdatedCallback;
        private readonly IConcentrationTableViewModelCallback _concentrationTableViewModelCallback;

        /// <summary>
        /// Replaced on every UpdateTable call; the previous instance is disposed there before the
        /// new one is assigned.
        /// </summary>
        private ConcentrationTableViewModel? _table;
        private GroupChooserViewModel? _groupChooser;

        private bool _disposed;
        private readonly IDialogService _dialogService;
        private readonly ColumnsFactory _columnsFactory;

        public ConcentrationModel Model { get; set; }

        public bool IsTableSettingsExpanded { get; set; }

        public int SelectedTableSettingTab { get; set; }

        public ConcentrationTableViewModel? Table
        {
            get => _table;
            private set
            {
                // Assigning the same instance skips the change notification.
                if (value == _table)
                    return;
                _table = value;
                RaisePropertyChanged(() => Table!);
            }
        }

        public GroupChooserViewModel? GroupChooser
        {
            get => _groupChooser;
            private set
            {
                if (value == _groupChooser)
                    return;
                _groupChooser = value;
                RaisePropertyChanged(() => GroupChooser);
            }
        }

        /// <summary>
        /// Assigned in CreateTable during construction, so it is non-null once the constructor
        /// returns despite the null! initializer.
        /// </summary>
        public MarkerAssignmentViewModel TableMarkerAssignmentViewModel { get; private set; } = null!;

        public DashboardTableViewModel(DashboardElementGuiStateModel guiState, ConcentrationModel model,
            IShowHideMarkersCallback showHideMarkersCallback, IMarkersUpdatedCallback markersUpdatedCallback,
            IConcentrationTableViewModelCallback concentrationTableViewModelCallback,
            string evalItemName, IHelpManager? help, IDialogService dialogService, ColumnsFactory columnsFactory)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            // Fields are assigned before CreateTable because it and UpdateTable read Model, the
            // callbacks, the dialog service and the columns factory.
            Model = model;
            _showHideMarkersCallback = showHideMarkersCallback;
            _markersUpdatedCallback = markersUpdatedCallback;
            _concentrationTableViewModelCallback = concentrationTableViewModelCallback;
            _dialogService = dialogService;
            _columnsFactory = columnsFactory;
            CreateTable();
        }

        public void UpdateTable()
        {
            // The old table is disposed before it is replaced; on the first call, from the
            // constructor, it is still null and nothing happens.
            _table?.Dispose();
            // One display-name instance is passed to the column sources, the table, the calculator
            // and the calculated-column provider.
            var columnDisplayNames = new ConcentrationColumnDisplayNames(Model);
            var columnSources = ConcentrationSourceRootFactory.Create(Model.TableModel, columnDisplayNames);

            Table = new ConcentrationTableViewModel(Model.TableModel, Model.Groups, Model.GuiState,
                columnSources, _concentrationTableViewModelCallback, columnDisplayNames);


            var calculatorViewModel =
                new ConcentrationColumnCalculatorTableViewModel(
                    new CalculationDialogModel(Model.TableModel), Model.GxPFeature, _dialogService,
                    columnDisplayNames);
            // The chooser takes both the new table and the calculator, so it is built after them.
            GroupChooser = new GroupChooserViewModel(Model.GxPFeature, columnSources, Table, calculatorViewModel);

            // Reapplies the model's current group selection to the freshly built table.
            Table.UpdateTableSecondarySelection(Model.SelectedGroups);


            // The provider takes the chooser as input, so the calculator gets its TableModel only
            // here, after GroupChooser exists.
            calculatorViewModel.TableModel = new ConcentrationCalculatedColumnProvider(GroupChooser,
                Model.TableModel, columnDisplayNames, _columnsFactory);
        }

        public void UpdateColumns()
        {
            Table!.UpdateColumns();
            GroupChooser!.UpdateTargetRoots();
        }

        public void UpdateExcludeStates()
        {
            // The assignment view model is updated first, then the table is told that exclude
            // state changed.
            TableMarkerAssignmentViewModel.UpdateExcludeStates();
            Table!.ExcludeUpdated();
        }

        private void CreateTable()
        {
            TableMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.TableMarkerAssignments,
                _showHideMarkersCallback, Model.GxPFeature);

            // CreateTable runs only from the constructor, so each subscription is made once. The
            // lambda reads TableMarkerAssignmentViewModel when the event fires.
            Model.TableCurves.SelectionChanged += (_, _) => TableMarkerAssignmentViewModel.UpdateSelectionChanged();

            // Marker and exclude changes in the table's assignments are forwarded to the shared
            // markers-updated callback.
            Model.TableMarkerAssignments.MarkersUpdated +=
                _markersUpdatedCallback.MarkersUpdated;
            Model.TableMarkerAssignments.ExcludeUpdated +=
                _markersUpdatedCallback.ExcludeUpdatedFromPlotsOrTable;
            UpdateTable();
        }

        public void UpdateMarkerStates()
        {
            TableMarkerAssignmentViewModel.UpdateMarkerStates();
            Table!.MarkersUpdated();
        }

        public void ExcludeDataUpdated()
        {
            TableMarkerAssignmentViewModel.ExcludeDataUpdated();
            Table!.ExcludedDataVisibleChanged();
        }

        public void CurveMarkersUpdated()
        {
            TableMarkerAssignmentViewModel.CurveMarkersUpdated();
        }

        public void RecreateMarkersList()
        {
            TableMarkerAssignmentViewModel.RecreateMarkersList();
        }

        public void HandleSelectedItemsChanged()
        {
            // The null-conditional call ignores a selection change that arrives while no table
            // exists.
            Table?.UpdateTableSecondarySelection(Model.SelectedGroups);
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag means repeated calls dispose the table only once, while
            // base.Dispose still runs each time.
            if (!_disposed)
            {
                if (disposing)
                {
                    Table?.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
