/*
 * Keeps the plot view's thumbnails in step with their curve groups through CurveGroupMap, which
 * pairs each PlotCurveGroupViewModel with its group model. It redraws a thumbnail's points and
 * axes from chart data built by PlotChartDataCreator and writes selection onto the group model. It
 * also refreshes colors, markers, boundary reference lines and calculated curves on demand.
 * Reference lines and calculated curves are cleared and rebuilt per thumbnail, never merged.
 * PopulateThumbnailsDoNotUpdateSelection clears them before repopulating, so they stay empty until
 * the two update methods run again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class ThumbnailGroups : ThumbnailGroupsBase<PlotCurveGroupViewModel, CurveGroupModel>
    {
        /// <summary>
        /// The same settings object is passed to the base class and to every view model created by
        /// CreateCurveGroupViewModel.
        /// </summary>
        private readonly ThumbnailSettingsModel _thumbnailSettings;
        private readonly PlotChartDataCreator _plotChartDataCreator;

        public ThumbnailGroups(PlotChartDataCreator plotChartDataCreator,
                               ThumbnailSettingsModel thumbnailSettings,
                               IThumbnailGroupParentCallback thumbnailsManagerCallback)
            : base(thumbnailSettings, thumbnailsManagerCallback)
        {
            _thumbnailSettings = thumbnailSettings;
            _plotChartDataCreator = plotChartDataCreator;
        }

        protected override PlotCurveGroupViewModel CreateCurveGroupViewModel(CurveGroupModel group)
        {
            // Passes this instance to each new view model, so every thumbnail shares these
            // settings and refers back to this collection.
            return new PlotCurveGroupViewModel(group, _thumbnailSettings, this);
        }

        public override Boolean IsSelected(IThumbnailViewModel curveGroupViewModel)
        {
            // Selection is read from the group model, not the view model. A view model that is not
            // a PlotCurveGroupViewModel, or whose model is not a PlotCurveGroupModel, fails the
            // casts in FindCurveGroupModel.
            return FindCurveGroupModel(curveGroupViewModel).IsSelected;
        }

        protected override Boolean SetSelection(IThumbnailViewModel viewModel, Boolean value)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");

            // The model is written first and the view model is notified afterwards, so
            // SelectionUpdated sees the new value. The method returns true for every non-null
            // input.
            FindCurveGroupModel(viewModel).IsSelected = value;
            ((PlotCurveGroupViewModel)viewModel).SelectionUpdated();

            return true;
        }

        protected override void UpdateThumbnail(PlotCurveGroupViewModel curveGroupViewModel, CurveGroupModel curveGroupModel)
        {
            // Because this is an 'as' cast, a model of another type becomes null and is also
            // rejected with ArgumentNullException.
            var plotCurveGroup = curveGroupModel as PlotCurveGroupModel;

            if (curveGroupViewModel == null)
                throw new ArgumentNullException("curveGroupViewModel");
            if (plotCurveGroup == null)
                throw new ArgumentNullException("curveGroupModel");

            // The chart data is rebuilt from all curves of the group each time a thumbnail is
            // updated.
            PlotChartData chartData = _plotChartDataCreator.CreateChartData(plotCurveGroup.PlotCurves.ToList());

            ThumbnailChartViewModel chartViewModel = curveGroupViewModel.ChartViewModel;

            chartViewModel.LeftPoints = chartData.LeftPoints(true);
            chartViewModel.RightPoints = chartData.RightPoints(true);

            // Note that chartViewModel.(Left|Right|X).Title is not copied from chartData here
            // as depending on the plot mode (curves or cut-off) different restrictions apply.
            chartViewModel.XAxis.MajorTickLabelProvider = LabelProvider(chartData.XColumn);
            // The left Y axis is labelled from LeftYColumn. The right axis takes its visibility
            // and labels from the right-hand data.
            chartViewModel.YAxis.MajorTickLabelProvider = LabelProvider(chartData.LeftYColumn);
            chartViewModel.RightAxis.Visible = chartData.IsRightPointsVisible;
            chartViewModel.RightAxis.MajorTickLabelProvider = LabelProvider(chartData.RightYColumn);

            // Runs after points and axes are set, so the zoom covers the data just assigned.
            chartViewModel.Zooming.ZoomOutToShowMax();

        }

        static IMajorTickLabelProvider LabelProvider(IChartAxisData axisData)
        {
            // When there is no data for an axis, for example no right column, a default
            // EvaluationChartLabelProvider using the current UI culture is created instead.
            return axisData != null ? axisData.LabelProvider : new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
        }

        public void UpdateSelectedThumbnailColors()
        {
            // Unselected thumbnails keep their old colors until UpdateThumbnailColors repaints
            // every entry.
            foreach (var thumbnailEntry in CurveGroupMap.Where(thumbnailEntry => thumbnailEntry.Value.IsSelected)) //update only selected thumbnails for support performnace 
                thumbnailEntry.Key.UpdateColors();
        }

        public void UpdateThumbnailColors()
        {
            foreach (var thumbnailEntry in CurveGroupMap)
                thumbnailEntry.Key.UpdateColors();
        }

        public void UpdateMarkers()
        {
            foreach (var thumbnailEntry in CurveGroupMap)
                thumbnailEntry.Key.UpdateMarkers();
        }

        /// <summary>
        /// Each thumbnail gets only the boundaries that are active for its own group. A null
        /// settings object leaves existing lines untouched.
        /// </summary>
        public void UpdateReferenceLinesInThumbnails(IBoundaryLineViewModel boundariesSettingsVm)
        {
            if (boundariesSettingsVm == null)
                return;

            foreach (var thumbnailEntry in CurveGroupMap)
            {
                // ConvertAll with an identity lambda builds a new list holding the same
                // boundaries, which is passed on as the read-only collection.
                var activeBoundaryViewModels = boundariesSettingsVm.ActiveBoundaries(new[] { thumbnailEntry.Value })
                    .ConvertAll((b => b));
                UpdateReferenceLinesAction(thumbnailEntry.Key.ChartViewModel, activeBoundaryViewModels);
            }
        }

        private static void UpdateReferenceLinesAction(ThumbnailChartViewModel thumbnailChartViewModel,
         IReadOnlyCollection<IBoundaryViewModel> boundaries)
        {
            // Clearing happens before the null check, so a null collection still removes every
            // line from the thumbnail.
            thumbnailChartViewModel.RemoveAllReferenceLines();
            if (boundaries == null)
                return;

            foreach (var boundaryViewModel in boundaries)
            {
                // Inactive boundaries are skipped even though ActiveBoundaries already filtered
                // them.
                if (boundaryViewModel.IsActive == false)
                {
                    continue;
                }

                // A boundary without a Response value has no position, so no line is drawn for it.
                if (boundaryViewModel.Response != null)
                {
                    thumbnailChartViewModel.AddReferenceLine(new BoundaryLine(false)
                    {
                        Position = boundaryViewModel.Response.Value,
                        Visible = true
                    });
                }
            }
        }

        /// <summary>
        /// Uses the same per-thumbnail pattern as the reference lines. getColor maps a curve's data
        /// to the color that ChartCalculatedCurves.GetBrush turns into the brush.
        /// </summary>
        public void UpdateCalculatedCurvesInThumbnails(ICurveAnalysisCalculatedCurvesDataProvider calculatedCurve, Func<IEnumerableCurveModelCollection, ChartColor> getColor)
        {
            if (calculatedCurve == null)
                return;

            foreach (var keyValuePair in CurveGroupMap)
            {
                var activeCurveGroups = calculatedCurve.ActiveCurves(new[] { keyValuePair.Value })
                    .ConvertAll((b => b));

                UpdateCalculatedCurveAction(keyValuePair.Key.ChartViewModel, activeCurveGroups, getColor);
            }
        }
        private static void UpdateCalculatedCurveAction(ThumbnailChartViewModel thumbnailChartViewModel,
          IReadOnlyCollection<IPlotCalculatedCurveData> curves, Func<IEnumerableCurveModelCollection, ChartColor> getColor)
        {
            // Existing calculated curves are removed first, so repeated calls replace them rather
            // than adding duplicates.
            thumbnailChartViewModel.RemoveAllCalculatedCurves();
            if (curves == null)
                return;
            curves.ToList().ForEach((curve) =>
            {
                // CalculateYValues is handed over as it is, not invoked here. The group name
                // labels the curve.
                thumbnailChartViewModel.AddCalculatedCurve(new ChartCalculatedCurve(curve.CalculateYValues, curve.GroupName, ChartCalculatedCurves.GetBrush(getColor, curve.CurveData)));
            });
        }

        /// <summary>
        /// Populate new thumbnails for every curve group in newGroups but remove unslected groups from the ThumbnailGroups List  
        /// </summary>
        public void PopulateThumbnailsDoNotUpdateSelection(IEnumerable<CurveGroupModel> newGroups)
        {
            // Clears the extras on every thumbnail currently in the map, before PopulateThumbnails
            // changes the map.
            foreach (var thumbnailEntry in CurveGroupMap) //thumbnailEntry.Key = PlotCurveGroupViewModel 
            {
                
                thumbnailEntry.Key.ChartViewModel.RemoveAllCalculatedCurves();
                thumbnailEntry.Key.ChartViewModel.RemoveAllReferenceLines();
            }
            // Within this class, only UpdateReferenceLinesInThumbnails and
            // UpdateCalculatedCurvesInThumbnails add these lines and curves back.
            PopulateThumbnails(newGroups, null, false);
        }
        
        public PlotCurveGroupModel FindCurveGroupModel(IThumbnailViewModel viewModel)
        {
            // Both casts throw InvalidCastException if the view model or its stored model is of
            // another type.
            return (PlotCurveGroupModel)FindCurveGroupModelBase((PlotCurveGroupViewModel)viewModel);
        }
    }
}
