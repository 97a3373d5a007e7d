/*
 * Shows one curve group as a thumbnail chart whose axes are hidden for small thumbnails and take
 * their logarithmic scaling from the thumbnail settings. On request it refreshes the colours and
 * markers of the group's left and right points.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class PlotCurveGroupViewModel : CurveGroupViewModel
    {
        public override ThumbnailChartViewModel ChartViewModel { get; }       
        
        /// <summary>
        /// Set from the group's LongGroupKey in the constructor; nothing else in this class changes
        /// it.
        /// </summary>
        public string GroupNameForChart { get; private set; }

        public PlotCurveGroupViewModel(CurveGroupModel group, ThumbnailSettingsModel settings, IThumbnailGroups groupSelection) 
            : base(group, settings, groupSelection)
        {
            GroupNameForChart = group.LongGroupKey;
            // Both axes are hidden only when the thumbnail size is Small, and each axis reads its
            // own log-scale flag from the settings.
            ChartViewModel = new ThumbnailChartViewModel
            {
                XAxis = { Visible = settings.ThumbnailSize != ThumbnailSize.Small,
                    IsLogarithmic = settings.XSettings.IsLogarithmicScale},
                YAxis = { Visible = settings.ThumbnailSize != ThumbnailSize.Small,
                    IsLogarithmic = settings.YSettings.IsLogarithmicScale}
            };
        }

        public void UpdateColors()
        {
            foreach (var point in AllPoints())
                point.UpdateColor();
        }

        public void UpdateMarkers()
        {
            foreach (var point in AllPoints())
                point.UpdateMarkers();
        }

        private IEnumerable<PlotPointViewModel> AllPoints()
        {
            // Left points come first, then right; the sequence is lazy, and every point must be a
            // PlotPointViewModel or the cast throws during iteration.
            return ChartViewModel.LeftPoints.Concat(ChartViewModel.RightPoints).Cast<PlotPointViewModel>();
        }
    }
}
