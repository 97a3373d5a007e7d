/*
 * Builds the marker, table and group-chooser view models from one `EpitopeBinningModel` and
 * refreshes table rows. `CreateMarkerAssignment` connects model events to view-model refreshes and
 * update triggers. `CreateTableAndGroupChooser` builds objects that refer to each other, so they
 * are created in a fixed order and the remaining links are closed afterwards. `UpdateRows`
 * rebuilds rows from the curves in the selected groups.
 */
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    /// <summary>
    /// Provide the view models for the table view, the group chooser view and the marker view.
    /// View model may be reused during table update.
    /// </summary>
    public class EpitopeBinningTableViewModelFactory
    {
        private readonly IUpdateModule? _updater;
        private readonly EpitopeBinningModel _model;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;

        public EpitopeBinningTableViewModelFactory(
            IUpdateModule? updater, EpitopeBinningModel model, IShowHideMarkersCallback showHideMarkersCallback)
        {
            _updater = updater;
            _model = model;
            _showHideMarkersCallback = showHideMarkersCallback;
        }

        public MarkerAssignmentViewModel CreateMarkerAssignment()
        {
            var viewModel = new MarkerAssignmentViewModel(
                _model.TableMarkerAssignmentsModel, _showHideMarkersCallback, _model.GxPFeature, Visibility.Collapsed);

            // Each call subscribes new handlers to these model events.
            _model.TableCurves.SelectionChanged += (s, a) => viewModel.UpdateSelectionChanged();
            _model.TableMarkerAssignmentsModel.MarkersUpdated += (s, e) =>
                _updater?.Trigger(UpdateTriggers.EpitopeBinningCurveMarkersChanged);
            _model.TableMarkerAssignmentsModel.ExcludeUpdated += HandleExcludeUpdated;
            return viewModel;
        }

        public EpitopeBinningTableAndGroupChooser CreateTableAndGroupChooser(IDialogService dialogService)
        {
            // The concentration unit header is computed once from the filtered curves and shared
            // by the table, the column names and the calculated columns.
            var concentrationUnitHeader = EnumDisplayNames.ConcentrationUnitFor(_model.CurveFilterModel.FilteredCurves);
            var headingVisibilityProvider = new EpitopeBinningHeadingVisibilityProvider();

            var rootGroups = EpitopeBinningSourceRootFactory.Create(
                _model.TableModel, concentrationUnitHeader, headingVisibilityProvider);

            var rows = _model.AllCurvesInSelectedGroups.Select(c => new EpitopeBinningRowViewModel(c)).ToList();
            var tableViewModel = new EpitopeBinningTableViewModel(
                _updater, _model.TableModel, rows,
                _model.GuiState, rootGroups, concentrationUnitHeader, headingVisibilityProvider);

            // The provider can only be connected once the table exists. The table takes the
            // provider, and the provider reads the table's columns.
            headingVisibilityProvider.ConnectViewModel(tableViewModel);

            var columnNameProvider = new EpitopeBinningColumnDisplayNames(concentrationUnitHeader);
            var calculatorTableViewModel = new EpitopeBinningColumnCalculatorTableViewModel(
                new CalculationDialogModel(_model.TableModel), _model.GxPFeature, dialogService, columnNameProvider);

            var groupChooserViewModel = new GroupChooserViewModel(
                _model.GxPFeature, rootGroups, tableViewModel, calculatorTableViewModel);

            var columnFactory = new ColumnsFactory(_model.TableModel.CurvePointSourceEntityMapper);

#pragma warning disable EC01
            // This is assigned last because the provider needs the group chooser, which itself was
            // built from the calculator view model.
            calculatorTableViewModel.TableModel = new EpitopeBinningCalculatedColumnProvider(
                    groupChooserViewModel, _model.TableModel, concentrationUnitHeader,
                    headingVisibilityProvider, columnFactory);
#pragma warning restore

            return new EpitopeBinningTableAndGroupChooser(tableViewModel, groupChooserViewModel);
        }

        public void UpdateRows(EpitopeBinningTableViewModel table)
        {
            // New row view models are created on every call, one for each curve in the selected
            // groups.
            var rows = _model.AllCurvesInSelectedGroups.Select(c => new EpitopeBinningRowViewModel(c)).ToList();
            table.UpdateAllRows(rows);
        }

        private void HandleExcludeUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            // An applied exclusion first deselects all curves, then fires its trigger.
            if (e.Applied)
            {
                _model.TableCurves.DeselectAllCurves();
            }

            // The trigger depends on whether the exclusion was applied. With a null updater
            // nothing fires.
            _updater?.Trigger(e.Applied
                ? UpdateTriggers.EpitopeBinningCurveExcluded
                : UpdateTriggers.EpitopeBinningCurveExcludedNotApplied);
        }
    }
}
