/*
 * Extends a curve group view model with a thumbnail chart for the group. The constructor takes the
 * group's long key as its chart name and sets up the thumbnail's axes from the thumbnail settings.
 * The update methods walk every curve in that chart to refresh colours or markers. The overridden
 * ChartViewModel exposes the same thumbnail chart to the base class and its callers.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public class SensorgramCurveGroupViewModel : CurveGroupViewModel
    {
        public string GroupNameForChart { get; }
        public ThumbnailChartViewModel CurveThumbnailChartViewModel { get; }
        public override ThumbnailChartViewModel ChartViewModel => CurveThumbnailChartViewModel;

        #region Constructors

        public SensorgramCurveGroupViewModel(CurveGroupModel group, ThumbnailSettingsModel settings, IThumbnailGroups groupSelection) :
            base(group, settings, groupSelection)
        {
            GroupNameForChart = group.LongGroupKey;
            // Axis visibility and logarithmic scaling are read once, here. A Small thumbnail hides
            // both axes while any other size shows them, and each axis takes its own X or Y
            // logarithmic flag.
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
                },
            };
        }

        #endregion

        #region Curves

        public void UpdateColors()
        {
            foreach (var curveViewModel in AllCurves())
            {
                curveViewModel.UpdateColor();
            }
        }

        public void UpdateMarkers()
        {
            foreach (var curveViewModel in AllCurves())
            {
                curveViewModel.UpdateMarkers();
            }
        }

        #endregion

        #region Curves

        /// <summary>
        /// Cast requires every curve in the thumbnail chart to be a SensorgramCurveViewModel. A
        /// curve of another type throws InvalidCastException when the sequence is enumerated by
        /// UpdateColors or UpdateMarkers.
        /// </summary>
        private IEnumerable<SensorgramCurveViewModel> AllCurves()
        {
            return CurveThumbnailChartViewModel.Curves.Cast<SensorgramCurveViewModel>();
        }

        #endregion
    }
}
