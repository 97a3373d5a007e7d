/*
 * Holds the selection models for one curve group's report output, and summarises or sets them as
 * one unit.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    public class ReportToolGroupSettings
    {
        public ReportCurveGroup Group { get; }
        public SelectableItemModel ThumbnailSettings { get; }
        public SelectableChartModel ChartSettings { get; }
        public SelectableImageModel HeatMapSettings { get; }
        public SelectableImageModel BinChartSettings { get; }

        /// <summary>
        /// A missing heat map or bin chart model counts as met for All and as unselected for None.
        /// Example: thumbnail and chart selected with no heat map or bin chart gives All, while
        /// thumbnail only gives Some.
        /// </summary>
        public SelectionState CurrentSelectionState()
        {
            if (ThumbnailSettings.Selected && ChartSettings.Selected &&
                (HeatMapSettings == null || HeatMapSettings.Selected) &&
                (BinChartSettings == null || BinChartSettings.Selected))
            {
                return SelectionState.All;
            }
            if (IsNoneSelected())
            {
                return SelectionState.None;
            }
            return SelectionState.Some;
        }

        public bool IsNoneSelected()
        {
            return !ThumbnailSettings.Selected && !ChartSettings.Selected &&
                   (HeatMapSettings == null || !HeatMapSettings.Selected) &&
                   (BinChartSettings == null || !BinChartSettings.Selected);
        }

        /// <summary>
        /// Thumbnail and chart models are used without null checks, so they are required; only the
        /// two image models may be null.
        /// </summary>
        public void SelectAll()
        {
            ThumbnailSettings.SelectAll();
            ChartSettings.SelectAll();
            HeatMapSettings?.SelectAll();
            BinChartSettings?.SelectAll();
        }

        public void DeselectAll()
        {
            ThumbnailSettings.DeselectAll();
            ChartSettings.DeselectAll();
            HeatMapSettings?.DeselectAll();
            BinChartSettings?.DeselectAll();
        }

        public ReportToolGroupSettings(ReportCurveGroup group, SelectableItemModel thumbnailSettings, SelectableChartModel chartSettings, SelectableImageModel heatMapSettings, SelectableImageModel binChartSettings)
        {
            Group = group;
            ThumbnailSettings = thumbnailSettings;
            ChartSettings = chartSettings;
            HeatMapSettings = heatMapSettings;
            BinChartSettings = binChartSettings;
        }
    }
}
