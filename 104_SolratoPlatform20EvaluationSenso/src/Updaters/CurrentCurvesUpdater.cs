/*
 * Keeps the sensorgram model, chart, table, thumbnails and grouping view consistent when curves or
 * filters change. UpdateCurrentCurves resets the model's curves and refreshes the chart and table
 * rows. CreateTable rebuilds the table after a filter change. UpdateAfterFilterChanged runs the
 * full filter sequence: it snapshots groups, updates the model and alignments, carries the
 * selection over, computes new and changed groups, and refreshes colors and thumbnails. Current
 * curves are rebuilt only when needed. Other updaters call these public methods on the concrete
 * type as well as through the interface.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class CurrentCurvesUpdater : ICurrentCurvesUpdater
    {
        private SensorgramModel _sensorgramModel;
        private SensorgramGroupingViewModel _sensorgramGroupingViewModel;
        private ColorByViewModel _colorByViewModel;
        private DashboardChartViewModel _dashboardChartViewModel;
        private DashboardTableViewModel _dashboardTableViewModel;
        private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;
        private IAnalysableDataAvailable _analysableDataAvailable;

        public void Initialize(
            SensorgramModel sensorgramModel,
            SensorgramGroupingViewModel sensorgramGroupingViewModel, 
            ColorByViewModel colorByViewModel, 
            DashboardChartViewModel dashboardChartViewModel,
            DashboardTableViewModel dashboardTableViewModel,
            DashboardThumbnailsViewModel dashboardThumbnailsViewModel,
            IAnalysableDataAvailable analysableDataAvailable)
        {
            _sensorgramModel = sensorgramModel;
            _sensorgramGroupingViewModel = sensorgramGroupingViewModel;
            _colorByViewModel = colorByViewModel;
            _dashboardChartViewModel = dashboardChartViewModel;
            _dashboardTableViewModel = dashboardTableViewModel;
            _dashboardThumbnailsViewModel = dashboardThumbnailsViewModel;
            _analysableDataAvailable = analysableDataAvailable;
        }

        void ICurrentCurvesUpdater.UpdateCurrentCurves() => UpdateCurrentCurves();

        void ICurrentCurvesUpdater.CreateTable(bool addColumns) => CreateTable(addColumns);

        /// <summary>
        /// Updates the currently visible sensorgrams that must have all active modifications
        /// hence the colors must be updated also, since they are based on the groups, and new
        /// curves can have new color groups and color table must be updated as well.
        /// And also the assay parameters table content and the analysis available for each group.
        /// </summary>
        public void UpdateCurrentCurves()
        {
            _sensorgramModel.SetCurves();

            _dashboardChartViewModel.Update();

            _dashboardTableViewModel.UpdateRows();

            // The flag is true when the grouping model holds at least one curve and false for an
            // empty grouping.
            _analysableDataAvailable.IsAnalysableDataAvailable = _sensorgramModel.GroupingModel.Curves.Any();
        }

        public void CreateTable(bool addColumns)
        {
            _dashboardTableViewModel.UpdateAfterFilterChange();

            // Columns for the model's response injection are added only when requested;
            // filter-driven calls pass false.
            if (addColumns) _dashboardTableViewModel.SelectedVariableInjectChanged(_sensorgramModel.VariableAndResponseInjections.ResponseInjection);
        }

        public void UpdateAfterFilterChanged()
        {
            var m = _sensorgramModel;

            // Cloned before the model update so GroupingUpdateStrategy can compare the old groups
            // with the new ones.
            var oldGroups = (GroupingModel)m.GroupingModel.ShallowClone();

            m.UpdateAfterFilterChanged();

            // Alignments are refreshed right after the model update, before groups are compared.
            _dashboardChartViewModel.SensorgramChartViewModel.AlignmentsViewModel.UpdateAlignments();

            var oldGroupsList = oldGroups.CurveGroups.Cast<ICurveGroupModel>().ToList();
            var newGroupsList = m.GroupingModel.CurveGroups.Cast<ICurveGroupModel>().ToList();

            // Ensure that groups that just react to filtering, such as "Injection in selection" 
            // stays selected within the updated groups object.
            GroupingUpdateStrategy.ApplySelection(newGroupsList, oldGroupsList);

            var newGroups = GroupingUpdateStrategy.GetNewGroupModels(newGroupsList, oldGroupsList)
                .Cast<CurveGroupModel>().ToList();

            var changedGroups = GroupingUpdateStrategy.GetChangedGroupModels(newGroupsList, oldGroupsList)
                .Cast<CurveGroupModel>().ToList();

            // Colors are updated before the thumbnails are repopulated with the new and changed
            // groups.
            _colorByViewModel.Update();

            _dashboardThumbnailsViewModel.PopulateThumbnails(newGroups, changedGroups);

            // Example: if filtering adds an unselected group C while group A stays selected, the
            // chart and table keep their content; if no group is selected at all, they are
            // refreshed.
            if (newGroups.Union(changedGroups).Any(g => g.IsSelected) || !m.GroupingModel.CurveGroups.Any(g => g.IsSelected))
            {
                UpdateCurrentCurves();
                CreateTable(false);
            }

            // The grouping view refreshes last, after selection, thumbnails and table reflect the
            // new groups.
            _sensorgramGroupingViewModel.Refresh();
        }
    }
}
