/*
 * Drives the sensorgram thumbnail panel: the base class builds one SensorgramCurveGroupViewModel
 * per CurveGroupModel through CreateCurveGroupViewModel, and this subclass fills each thumbnail
 * chart and keeps the selection on the group models. UpdateThumbnail rebuilds a thumbnail's chart
 * curves and hides curves whose markers are not included unless excluded data is shown. Selection
 * is read from and written to CurveGroupModel.IsSelected, and each selection request raises a
 * change for ShownCurves, which flattens the curves of the selected groups. UpdateThumbnailColors
 * and UpdateDisplayForCurves push color and marker refreshes to every mapped group view model.
 */
using Solrato.Platform20.Common.Annotations;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    /// <summary>
    /// A ViewModel that represents the thumbnails in a sensorgram.
    /// 
    /// <para>
    /// Creates a number of thumbnails for the SensorgramModel.
    /// Thumbnails are grouped in groups specified by the grouping.
    /// </para>
    /// </summary>
    internal class SensorgramThumbnailsViewModel
        : ThumbnailGroupsBase<SensorgramCurveGroupViewModel, CurveGroupModel>
    {
        /// <summary>
        /// Kept here as well as passed to the base constructor, because each group view model is
        /// built with it.
        /// </summary>
        private readonly ThumbnailSettingsModel _thumbnailSettings;
        private readonly ColorByViewModel _colorByViewModel;
        /// <summary>
        /// Answers whether excluded data is shown and is handed to every chart curve view model.
        /// </summary>
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;

        public SensorgramThumbnailsViewModel(
            [NotNull] ThumbnailSettingsModel thumbnailSettings,
            [NotNull] ColorByViewModel colorByViewModel,
            [NotNull] IShowHideMarkersCallback showHideMarkersCallback,
            IThumbnailGroupParentCallback parentCallback)
            : base(thumbnailSettings, parentCallback)
        {
            _thumbnailSettings = thumbnailSettings;
            _colorByViewModel = colorByViewModel;
            _showHideMarkersCallback = showHideMarkersCallback;
        }

        protected override SensorgramCurveGroupViewModel CreateCurveGroupViewModel(CurveGroupModel group)
        {
            return new SensorgramCurveGroupViewModel(group, _thumbnailSettings, this);
        }

        /// <summary>
        /// Evaluated on each read with no caching: two selected groups holding 3 and 2 curves yield
        /// 5 curves, in the order of SelectedItems.
        /// </summary>
        public IEnumerable<ICurveModel> ShownCurves
        {
            get { return SelectedItems.SelectMany(g => FindCurveGroupModel(g).Curves); }
        }

        public override void SelectionRequested(IThumbnailViewModel curveGroupViewModel)
        {
            base.SelectionRequested(curveGroupViewModel);
            // Raised after the base call, so listeners reading ShownCurves see the updated
            // selection.
            RaisePropertyChanged(() => ShownCurves);
        }

        public override bool IsSelected(IThumbnailViewModel curveGroupViewModel)
        {
            return FindCurveGroupModel(curveGroupViewModel).IsSelected;
        }

        protected override bool SetSelection(IThumbnailViewModel viewModel, bool value)
        {
            // The group model holds the selection state and the view model is then told to
            // refresh; the cast throws InvalidCastException for any thumbnail that is not a
            // CurveGroupViewModel.
            FindCurveGroupModel(viewModel).IsSelected = value;
            ((CurveGroupViewModel)viewModel).SelectionUpdated();
            return true;
        }

        protected override void UpdateThumbnail(SensorgramCurveGroupViewModel curveGroupViewModel, CurveGroupModel curveGroupModel)
        {
            IEnumerable <ICurveModel> curvesToShow = curveGroupModel.Curves;

            // With excluded data hidden, a group of 4 curves where one has Markers.Included false
            // shows 3 chart curves.
            if (!_showHideMarkersCallback.IsExcludedDataShown)
            {
                curvesToShow = curvesToShow.Where(c => c.Markers.Included);
            }

            // ToList fixes the curve set at this moment, so the chart does not re-run the filter
            // each time it enumerates.
            curveGroupViewModel.ChartViewModel.Curves = curvesToShow.Select(CreateCurveViewModel).ToList();
            // Zooming out after the curves are replaced fits the view to the new set.
            curveGroupViewModel.ChartViewModel.Zooming.ZoomOutToShowMax();
        }

        private IChartCurve CreateCurveViewModel(ICurveModel c)
        {
            // Each thumbnail curve shares the color-by view model and the show/hide marker
            // callback with this panel.
            return new SensorgramCurveViewModel(c, _colorByViewModel, false, () => null, _showHideMarkersCallback);
        }

        public void UpdateThumbnailColors()
        {
            // Covers every group in the map, selected or not; UpdateDisplayForCurves walks the
            // same map.
            foreach (KeyValuePair<SensorgramCurveGroupViewModel, CurveGroupModel> map in CurveGroupMap)
            {
                map.Key.UpdateColors();
            }
        }

        public void UpdateDisplayForCurves()
        {
            foreach (KeyValuePair<SensorgramCurveGroupViewModel, CurveGroupModel> map in CurveGroupMap)
            {
                map.Key.UpdateMarkers();
            }
        }

        private CurveGroupModel FindCurveGroupModel(IThumbnailViewModel viewModel)
        {
            // The cast throws InvalidCastException if the thumbnail is not a
            // SensorgramCurveGroupViewModel.
            return FindCurveGroupModelBase((SensorgramCurveGroupViewModel) viewModel);
        }
    }
}
