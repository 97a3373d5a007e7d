/*
 * Keeps the four draggable sensorgram boundary lines (lower, upper, left, right) over one boundary
 * model and publishes them as `BoundaryLines`. `UpdateLines` is registered with the update module
 * to run when the boundary grouping changes. It refreshes each line's position from the model,
 * replaces the published collection and then fires the trigger declared at registration.
 * `ActiveBoundaries` builds thumbnail lines for curve groups from each group model's own limits.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningBoundaryViewModel : PropertyChangedNotifier, IBoundaryLineViewModel, IBoundaryLine
    {
        /// <summary>
        /// These are created once in the constructor, in the order lower, upper, left, right, and
        /// reused on every update.
        /// </summary>
        private readonly List<EpitopeBinningLinesViewModel> _lines;
        private readonly IUpdateModule? _updater;
        private readonly EpitopeBinningBoundaryModel _model;
        /// <summary>
        /// Both visibility settings are read through delegates, so each use sees the current
        /// setting rather than a copy taken at construction.
        /// </summary>
        private readonly Func<bool> _boundaryLinesVisibleInChart;
        private readonly Func<bool> _boundaryLinesVisibleInThumbnails;
        private readonly IGxPFeature? _gxPFeature;

        /// <summary>
        /// This starts as an empty list so `BoundaryLines` is never null before the first
        /// `UpdateLines`.
        /// </summary>
        private IReadOnlyCollection<IChartBoundary> _boundaryLines = new List<IChartBoundary>();

        public EpitopeBinningBoundaryViewModel(EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback,
                                               Func<bool> boundaryLinesVisibleInChart, Func<bool> boundaryLinesVisibleInThumbnails,
                                               IUpdateModule updater, IGxPFeature? gxPFeature)
        {
            _model = model;
            _gxPFeature = gxPFeature;
            _boundaryLinesVisibleInChart = boundaryLinesVisibleInChart;
            _boundaryLinesVisibleInThumbnails = boundaryLinesVisibleInThumbnails;
            _updater = updater;
            // `SensorgramBoundaryGroupingChanged` runs `UpdateLines`. The second list names the
            // trigger `UpdateLines` itself fires. With a null updater nothing is registered, and
            // the lines are set only by the call below.
            updater?.RegisterUpdateDependency(
                new List<Trigger>() {
                    UpdateTriggers.SensorgramBoundaryGroupingChanged
                }, UpdateLines, new List<Trigger>() {
                    UpdateChartSettingsTriggers.SensorgramBoundariesValuesChangedFromBoundaryModel
                });
            // The lines must exist before `UpdateLines`, which iterates `_lines`.
            _lines = CreateLines(model, callback);
            // This first call positions the lines from the model, fills `BoundaryLines` and fires
            // the trigger if an updater is present.
            UpdateLines();
        }

        private List<EpitopeBinningLinesViewModel> CreateLines(EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback)
        {
            // The horizontal lines get the block names for Blocking (lower) and NonBlocking
            // (upper) as tooltips. The vertical lines get empty tooltips.
            return new List<EpitopeBinningLinesViewModel> {
                  new EpitopeBinningLowerHorizontalLinesViewModel(
                      model, callback, _boundaryLinesVisibleInChart,
                      BlockingClassSource.
                          GetBlockName(EpitopeBinningBlockResponse.Blocking), _gxPFeature),
                  new EpitopeBinningUpperHorizontalLinesViewModel(
                      model, callback, _boundaryLinesVisibleInChart,
                      BlockingClassSource.GetBlockName(EpitopeBinningBlockResponse.NonBlocking), _gxPFeature),
                  new EpitopeBinningLeftVerticalLinesViewModel(model, callback, _boundaryLinesVisibleInChart, "", _gxPFeature),
                  new EpitopeBinningRightVerticalLinesViewModel(model, callback, _boundaryLinesVisibleInChart, "", _gxPFeature)
            };
        }

        private List<ThumbnailBoundaryLineViewModel> CreateThumbnailLines(EpitopeBinningGroupModel model)
        {
            // `true` marks the horizontal lines at the screen limits and `false` the vertical
            // lines at the integration positions. Thumbnail visibility is read once, when each
            // line is created.
            return new List<ThumbnailBoundaryLineViewModel> {
                new ThumbnailBoundaryLineViewModel(true, model.LowerScreenLimit, model.GroupId, _boundaryLinesVisibleInThumbnails()),
                new ThumbnailBoundaryLineViewModel(true, model.UpperScreenLimit, model.GroupId, _boundaryLinesVisibleInThumbnails()),
                new ThumbnailBoundaryLineViewModel(false, model.LeftIntegrationPos, model.GroupId, _boundaryLinesVisibleInThumbnails()),
                new ThumbnailBoundaryLineViewModel(false, model.RightIntegrationPos, model.GroupId, _boundaryLinesVisibleInThumbnails())
            };
        }

        public IReadOnlyCollection<IChartBoundary> BoundaryLines
        {
            get { return _boundaryLines; }
            private set
            {
                // This is a reference check, so assigning the same collection instance raises
                // nothing.
                if (value == _boundaryLines)
                {
                    return;
                }
                _boundaryLines = value;
                RaisePropertyChanged(() => BoundaryLines);
            }
        }

        public void UpdateLines()
        {
            _lines.ForEach(l => l.ModelUpdated());
            // A new list is built on every call, so the setter's reference check passes and
            // listeners are notified even though the same four lines are held.
            BoundaryLines = _lines.Select(l => (IChartBoundary)l).ToList();
            _updater?.Trigger(UpdateChartSettingsTriggers.SensorgramBoundariesValuesChangedFromBoundaryModel);
        }

        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups)
        {
            var boundaryVms = new List<IBoundaryViewModel>();
            foreach (var group in groups)
            {
                var epitopeBinningGroupModel = _model.GetGroup(group.GroupKey);
                boundaryVms.AddRange(CreateThumbnailLines(epitopeBinningGroupModel));
            }

            // Each group contributes four lines, so three groups give twelve. No groups give an
            // empty list.
            return boundaryVms;
        }

        public ReadOnlyCollection<IReferenceLineConnectorCallback>? ReferenceLineConnectorCallback { get; set; }
    }
}
