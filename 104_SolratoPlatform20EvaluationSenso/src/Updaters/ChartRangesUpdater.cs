/*
 * Refreshes sensorgram groups and thumbnails after the chart ranges of a set of curves change.
 * UpdateChartRanges first snapshots the grouping and recomputes subtracted groups from the
 * filtered curves. It then restores the previous selection onto the new groups and repopulates
 * thumbnails for every group that contains an affected curve. Current curves and the table are
 * rebuilt only when a selected group changed or nothing is selected. Initialize sets every
 * collaborator and must run before either interface method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class ChartRangesUpdater : IChartRangesUpdater
    {
        private SensorgramModel _sensorgramModel;
        private CurrentCurvesUpdater _currentCurvesUpdater;

        private IChartUpdater _chartUpdater;
        private IThumbnailUpdater _thumbnailUpdater;

        public void Initialize(
            SensorgramModel sensorgramModel, 
            CurrentCurvesUpdater currentCurvesUpdater, 
            IChartUpdater chartUpdater, 
            IThumbnailUpdater thumbnailUpdater)
        {
            _sensorgramModel = sensorgramModel;
            _currentCurvesUpdater = currentCurvesUpdater;

            _chartUpdater = chartUpdater;
            _thumbnailUpdater = thumbnailUpdater;
        }

        void IChartRangesUpdater.UpdateChartRanges(IReadOnlyCollection<ICurveModel> curves)
        {
            BusyMouseCursor.Show();

            var m = _sensorgramModel;

            // A hash set keeps each membership test in the changed-group query cheap.
            var curveSet = new HashSet<ICurveModel>(curves);

            // Snapshot taken before the model update so the old selection can be reapplied
            // afterwards.
            var oldGroups = (GroupingModel)m.GroupingModel.ShallowClone();

            m.UpdateSubtractedCurveGroups(m.CurveFilterModel.FilteredCurves.ToList());

            var oldGroupsList = oldGroups.CurveGroups.Cast<ICurveGroupModel>().ToList();

            // Ensure that groups that just react to filtering, such as "Injection in selection" 
            // stay selected within the updated groups object.
            GroupingUpdateStrategy.ApplySelection(m.GroupingModel.CurveGroups.Cast<ICurveGroupModel>().ToList(), oldGroupsList);

            // No groups count as new here; only groups holding one of the given curves are passed
            // as changed.
            var newGroups = Enumerable.Empty<CurveGroupModel>();
            var changedGroups = m.GroupingModel.CurveGroups.Where(g => g.Curves.Any(c => curveSet.Contains(c))).ToList();
            _thumbnailUpdater.PopulateThumbnails(newGroups, changedGroups);

            // Example: with groups A (selected) and B, a change to curves only in B leaves the
            // chart and table as they are; if no group were selected they would be rebuilt.
            if (changedGroups.Any(g => g.IsSelected) || !m.GroupingModel.CurveGroups.Any(g => g.IsSelected))
            {
                _currentCurvesUpdater.UpdateCurrentCurves();
                _currentCurvesUpdater.CreateTable(false);
            }
        }

        void IChartRangesUpdater.RemoveRangesActivatedOrDeactivated() 
            => _chartUpdater.ChartZoomOutIfNotZoomed();
    }
}
