/*
 * Manages the epitope binning thumbnail grid in single-selection mode on top of
 * ThumbnailGroupsBase, which pairs each curve group view model with its CurveGroupModel in
 * CurveGroupMap. Selection state is kept on the model, and the view model is told after each
 * change. Thumbnail charts are rebuilt from the model's curves. Colors, boundary reference lines
 * and report points are refreshed on demand across all mapped groups. Each group's active
 * boundaries come from the boundary settings passed in by the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    internal class EpitopeBinningThumbnailsViewModel : ThumbnailGroupsBase<EpitopeBinningCurveGroupViewModel, CurveGroupModel>
    {
        private readonly ThumbnailSettingsModel _thumbnailSettings;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;

        public EpitopeBinningThumbnailsViewModel(ThumbnailSettingsModel thumbnailSettings, ColorByViewModel colorByViewModel, IShowHideMarkersCallback showHideMarkersCallback, IThumbnailGroupParentCallback thumbnailsManagerCallback) : base(thumbnailSettings, ThumbnailGroupsSelectionMode.Single, thumbnailsManagerCallback)
        {
            _thumbnailSettings = thumbnailSettings;
            _colorByViewModel = colorByViewModel;
            _showHideMarkersCallback = showHideMarkersCallback;
        }

        /// <summary>
        /// The flag is written to the model found through the base lookup, and the view model is
        /// then told to refresh. The cast needs the view model to derive from CurveGroupViewModel.
        /// This override always reports success.
        /// </summary>
        protected override bool SetSelection(IThumbnailViewModel viewModel, bool value)
        {
            FindCurveGroupModel(viewModel).IsSelected = value;
            ((CurveGroupViewModel)viewModel).SelectionUpdated();
            return true;
        }

        /// <summary>
        /// Reads from the model, so it shows the same state that SetSelection wrote.
        /// </summary>
        public override bool IsSelected(IThumbnailViewModel curveGroupViewModel)
        {
            return FindCurveGroupModel(curveGroupViewModel).IsSelected;
        }

        protected override void UpdateThumbnail(EpitopeBinningCurveGroupViewModel curveGroupViewModel, CurveGroupModel curveGroupModel)
        {
            // The chart's curve view models are rebuilt from the model on each update, and the
            // zoom is reset so that the full extent of the new curves is visible.
            var curves = curveGroupModel.Curves.ToList();
            curveGroupViewModel.ChartViewModel.Curves = curves.Select(CreateCurveViewModel).ToList();
            curveGroupViewModel.ChartViewModel.Zooming.ZoomOutToShowMax();
        }

        public void UpdateThumbnailColors()
        {
            foreach (var curveGroupMap in CurveGroupMap)
                curveGroupMap.Key.UpdateColors();
        }

        public void UpdateReferenceLinesInThumbnails(IBoundaryLineViewModel boundariesSettingsVm)
        {
            // A null settings object leaves the existing reference lines and report points as they
            // are.
            if (boundariesSettingsVm == null)
                return;

            foreach (var curveGroupMap in CurveGroupMap)
            {
                // Active boundaries are computed for each group on its own by passing a
                // one-element array that holds only that group's model.
                var boundaries = boundariesSettingsVm.ActiveBoundaries(new[] { curveGroupMap.Value })
                    .ConvertAll(b => b);

                UpdateReferenceLinesAction(curveGroupMap.Key.ChartViewModel, boundaries);
                UpdateBoundaryReportPoint(curveGroupMap.Key, boundaries);
            }
        }

        private static void UpdateReferenceLinesAction(ThumbnailChartViewModel thumbnailChartViewModel, IReadOnlyCollection<IBoundaryViewModel> boundaries)
        {
            // The lines are cleared before the null check, so a null collection still empties the
            // chart. Only boundaries that are active and have a Response are drawn, and each one
            // must implement IChartBoundary.
            thumbnailChartViewModel.RemoveAllReferenceLines();
            if (boundaries == null) return;
            foreach (var boundary in boundaries)
                if (boundary.IsActive)
                    if (boundary.Response != null)
                        thumbnailChartViewModel.AddReferenceLine((IChartBoundary)boundary);
        }

        private void UpdateBoundaryReportPoint(EpitopeBinningCurveGroupViewModel curveGroup, IReadOnlyCollection<IBoundaryViewModel> boundaries)
        {
            // All boundaries, active or not, are cast and their vertical positions collected.
            // Report points change only when there are exactly two: positions 120 and 30 give a
            // range from 30 to 120. One or three vertical boundaries leave the report points
            // unchanged.
            var verticalValues = boundaries.Cast<IChartBoundary>().Where(b => !b.Horizontal).Select(b => b.Position).ToList();
            if (verticalValues.Count == 2)
                curveGroup.UpdateReportPoints((float)verticalValues.Min(), (float)verticalValues.Max(), _showHideMarkersCallback.IsExcludedDataShown);
        }
        
        private IChartCurve CreateCurveViewModel(ICurveModel c)
        {
            // Each thumbnail curve shares the same color-by view model and marker callback, so
            // color and marker changes reach every thumbnail.
            return new SensorgramCurveViewModel(c, _colorByViewModel, false, () => null, _showHideMarkersCallback);
        }

        protected override EpitopeBinningCurveGroupViewModel CreateCurveGroupViewModel(CurveGroupModel group)
        {
            // Passes this instance to each group view model as its owner.
            return new EpitopeBinningCurveGroupViewModel(group, _thumbnailSettings, this);
        }

        public CurveGroupModel FindCurveGroupModel(IThumbnailViewModel viewModel)
        {
            // The cast throws for any thumbnail view model that is not an
            // EpitopeBinningCurveGroupViewModel.
            return base.FindCurveGroupModelBase((EpitopeBinningCurveGroupViewModel)viewModel);
        }
    }
}
