/*
 * Curve-group view model for epitope binning thumbnails. It owns a `ThumbnailChartViewModel` whose
 * axes are set up from the thumbnail settings. `UpdateReportPoints` walks the group's model curves
 * and builds a `BoundaryReportPoint` for each one. It keeps only the visible points and hands the
 * result to the chart as curve ranges. `UpdateColors` asks each chart curve to recompute its
 * colour. `BoundaryReportPoint` copies the colour and three points from
 * `EpitopeBinningReportPoint.CreateReportPoint`, or marks itself invisible when that call returns
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping
{
    public class EpitopeBinningCurveGroupViewModel : CurveGroupViewModel
    {
        public ThumbnailChartViewModel CurveThumbnailChartViewModel { get; }

        public override ThumbnailChartViewModel ChartViewModel => CurveThumbnailChartViewModel;

        public EpitopeBinningCurveGroupViewModel(ICurveGroupModel group, ThumbnailSettingsModel settings, IThumbnailGroups groupSelection)
            : base(group, settings, groupSelection)
        {
            // Axis labels are hidden only for Small thumbnails. Log scaling follows the X and Y
            // settings independently. Both are fixed at construction.
            CurveThumbnailChartViewModel = new ThumbnailChartViewModel
            {
                XAxis =
                {
                    Visible = settings.ThumbnailSize != ThumbnailSize.Small,
                    IsLogarithmic = settings.XSettings.IsLogarithmicScale
                },
                YAxis =
                {
                    Visible = settings.ThumbnailSize != ThumbnailSize.Small,
                    IsLogarithmic = settings.YSettings.IsLogarithmicScale
                }
            };
        }

        public void UpdateColors()
        {
            foreach (var curve in AllCurves())
            {
                curve.UpdateColor();
            }
        }

        /// <summary>
        /// `Cast` is lazy. It throws `InvalidCastException` during enumeration if any curve in the
        /// chart is not a `SensorgramCurveViewModel`.
        /// </summary>
        private IEnumerable<SensorgramCurveViewModel> AllCurves() { return CurveThumbnailChartViewModel.Curves.Cast<SensorgramCurveViewModel>(); }

        /// <summary>
        /// This iterates the group model's curves, not the chart's curves. It replaces
        /// `CurveRanges` wholesale, so the result is an empty list when no curve yields a point.
        /// </summary>
        public void UpdateReportPoints(float leftPosition, float rightPosition, bool isExcludedShown)
        {
            var newValue = new List<ICurveRange>();

            foreach (var curve in Group.AllCurves)
            {
                var rp = new BoundaryReportPoint(leftPosition, rightPosition, isExcludedShown, curve);
                // Curves for which no report point could be created are dropped here, so they
                // never reach the chart.
                if (rp.IsVisible)
                    newValue.Add(rp);
            }

            ChartViewModel.CurveRanges = newValue;
        }
    }
    /// <summary>
    /// Adapts an epitope binning report point to `ICurveRange`. Visibility is decided once in the
    /// constructor.
    /// </summary>
    public class BoundaryReportPoint : ICurveRange
    {
        public System.Windows.Media.Brush Color { get; }
        public Point StartPoint { get; }
        public Point CenterPoint { get; }
        public Point EndPoint { get; }
        public bool IsVisible { get; }

        public BoundaryReportPoint(float leftPosition, float rightPosition, bool isExcludedShown, ICurveModel curve)
        {
            var rp = EpitopeBinningReportPoint.CreateReportPoint(leftPosition, rightPosition,curve,isExcludedShown);
            IsVisible = true;
            // A null result leaves `Color` null and all three points at their default (0,0), with
            // `IsVisible` false.
            if (rp == null)
            {
                IsVisible = false;
                return;
            }

            Color = rp.Color;
            StartPoint = rp.StartPoint;
            CenterPoint = rp.CenterPoint;
            EndPoint = rp.EndPoint;

        }
    }
}
