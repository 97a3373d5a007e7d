/*
 * Shows thumbnails that share one X-axis and one Y-axis settings view model across all groups. The
 * axis view models call back into this class: a manual-range or scale-mode change rescales every
 * group, and a log-scale change is passed on to the outer callback. The axis view models get their
 * automatic bounds from FindXMinMax and FindYMinMax, which merge the data bounds of every group.
 * When groups change, they are sorted with the supplied comparer, written back to the groups
 * source and rescaled before the base class reacts.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public class SingleChartThumbnailListViewModel : ThumbnailListViewModel, IThumbnailAxisSettingCallback
    {
        private readonly IThumbnailGroups _thumbnailGroups;
        private readonly ThumbnailSettingsModel _thumbnailSettings;
        private readonly IComparer<IThumbnailViewModel> _sortOrder;
        private readonly IThumbnailAxisScaleCallback _thumbnailAxisScaleCallback;

        public ThumbnailAxisSettingsViewModel ThumbnailXAxisSettingsViewModel { get; }
        public ThumbnailAxisSettingsViewModel ThumbnailYAxisSettingsViewModel { get; }

        /// <summary>
        /// Lock state is read from the X-axis view model only. Both axis view models are built with
        /// the same gxPFeature.
        /// </summary>
        public bool IsLocked => ThumbnailXAxisSettingsViewModel.IsLocked;
        public bool IsLockable => ThumbnailXAxisSettingsViewModel.IsLockable;

        /// <summary>
        /// Builds a new list on every access. Enumerable.Cast throws InvalidCastException if any
        /// group is not a CurveGroupViewModel.
        /// </summary>
        private List<CurveGroupViewModel> SGroups => Groups.Cast<CurveGroupViewModel>().ToList();

        public ThumbnailSize ThumbnailSize
        {
            get => _thumbnailSettings.ThumbnailSize;
            set
            {
                if (_thumbnailSettings.ThumbnailSize == value)
                {
                    return;
                }
                _thumbnailSettings.ThumbnailSize = value;
                // Every group is told about the new size, then the change is announced, then all
                // charts are zoomed out so each shows its full data at the new size.
                SGroups.ForEach(g =>
                {
                    g.SizeChanged();
                });
                RaisePropertyChanged(() => ThumbnailSize);
                ZoomOutAllToMax();
            }
        }

        public SingleChartThumbnailListViewModel(ThumbnailGroupsWithSelection thumbnailGroups, ThumbnailSettingsModel thumbnailSettings, IComparer<IThumbnailViewModel> sortOrder, IThumbnailAxisScaleCallback thumbnailAxisScaleCallback, IGxPFeature gxPFeature)
            : base(thumbnailGroups)
        {
            _thumbnailGroups = thumbnailGroups;
            _thumbnailSettings = thumbnailSettings;
            _sortOrder = sortOrder;
            _thumbnailAxisScaleCallback = thumbnailAxisScaleCallback;

            // Both axis view models receive this instance as their callback and a delegate that
            // computes bounds across all groups.
            var xVm = new ThumbnailAxisSettingsViewModel(thumbnailSettings.XSettings, this,
                FindXMinMax, gxPFeature);
            var yVm = new ThumbnailAxisSettingsViewModel(thumbnailSettings.YSettings, this,
                FindYMinMax, gxPFeature);
            ThumbnailXAxisSettingsViewModel = xVm;
            ThumbnailYAxisSettingsViewModel = yVm;
            // Applies the initial axis settings to the groups that already exist.
            RescaleThumbnails();
        }

        public void ZoomOutAllToMax()
        {
            foreach (var zooming in SGroups.Select(g => g.ChartViewModel.Zooming).ToList())
            {
                zooming.ZoomOutToShowMax();
            }
        }

        public override void HandleGroupsChanged()
        {
            // Sorting happens before rescaling and before the base handler, so the base class sees
            // the sorted order.
            _thumbnailGroups.Groups = Sorted(Groups);
            RescaleThumbnails();
            base.HandleGroupsChanged();
        }

        public void UpdateSorting()
        {
            // Only reorders and raises ObservableGroups. Axis scaling is left unchanged, because
            // the set of groups is the same.
            _thumbnailGroups.Groups = Sorted(Groups);
            RaisePropertyChanged(() => ObservableGroups);
        }

        public List<IThumbnailViewModel> Sorted(IEnumerable<IThumbnailViewModel> groups)
        {
            // Sorts a copy, so the caller's sequence is untouched, and a null comparer keeps the
            // incoming order. List.Sort is not stable, so groups the comparer rates equal may swap
            // places.
            var theGroups = groups.ToList();
            if (_sortOrder != null)
            {
                theGroups.Sort(_sortOrder);
            }
            return theGroups;
        }

        public void RescaleThumbnails()
        {
            foreach (var group in SGroups)
            {
                group.Rescale(ThumbnailXAxisSettingsViewModel, ThumbnailYAxisSettingsViewModel);
            }
        }

        private PointMinMax FindXMinMax()
        {
            // Without groups, the fallback range is 0 to 100.
            if(!Groups.Any())
            {
                return new PointMinMax(0,100);
            }
            // Each call merges the bounds of every group. The X and Y finders compute the same
            // union and take different components of it.
            var curveDataBounds = CurveDataBounds.Union(SGroups.Select(g => g.CalculateMinMax()));
            return new PointMinMax(curveDataBounds.MinX, curveDataBounds.MaxX);
        }

        private PointMinMax FindYMinMax()
        {
            if (!Groups.Any())
            {
                return new PointMinMax(0, 100);
            }

            var curveDataBounds = CurveDataBounds.Union(SGroups.Select(g => g.CalculateMinMax()));
            return new PointMinMax(curveDataBounds.MinY, curveDataBounds.MaxY);
        }

        public void ThumbnailLogScaleChanged()
        {
            // A null outer callback is allowed, and the notification is then dropped.
            _thumbnailAxisScaleCallback?.ThumbnailLogScaleChanged();
        }

        public void ScaleModeChanged()
        {
            RescaleThumbnails();
        }

        public void ManualScaleChanged()
        {
            RescaleThumbnails();
        }

        private bool _disposed;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<ThumbnailYAxisSettingsViewModel>k__BackingField",
            Justification = "It is disposed. False warning.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<ThumbnailXAxisSettingsViewModel>k__BackingField",
            Justification = "It is disposed. False warning.")]
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose release the axis view models only once, while
            // base.Dispose still runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    ThumbnailXAxisSettingsViewModel.Dispose();
                    ThumbnailYAxisSettingsViewModel.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
