using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// Report selection of one evaluation item: the stored item state paired with the item's report
    /// data, curve group by curve group and table by table.
    /// </summary>
    public class ReportToolSettingItem : ISelectableItem
    {
        private readonly EvaluationItemStateEntity _state;
        private readonly ReportEvaluationItemBase _data;

        public ReportToolSettingItem(EvaluationItemStateEntity state, ReportEvaluationItemBase data)
        {
            _state = state;
            _data = data;
            // Heat map and bin chart entries exist only for groups that have such an image, in
            // group order.
            var heatMaps = new Queue<SelectableItemEntity>(state.HeatMaps);
            var binCharts = new Queue<SelectableItemEntity>(state.BinCharts);
            Groups = data.CurveGroups.Select((g, i) => new ReportToolGroupSettings(g,
                new SelectableItemModel(state.Thumbnails[i]),
                new SelectableChartModel(state.Charts[i]),
                Image(heatMaps, (g.Images.FirstOrDefault(m => m is ReportImageItemHeatMap) as ReportImageItemHeatMap)?.HeatMap),
                Image(binCharts, (g.Images.FirstOrDefault(m => m is ReportImageItemBinChart) as ReportImageItemBinChart)?.BinChart))).ToList();
            Tables = state.Tables.Select((t, i) => new ReportToolTable(t, data.Tables[i])).ToList();
            KdChart = state.KdCharts.Select(c => new SelectableChartModel(c)).FirstOrDefault();
            OnOffRateChart = state.OnOffRateCharts.Select(c => new SelectableChartModel(c)).FirstOrDefault();
        }

        public string Name => _state.Name;

        public int ColumnCount { get => _state.ColumnCount; set => _state.ColumnCount = value; }

        public List<ReportToolGroupSettings> Groups { get; }

        public List<ReportToolTable> Tables { get; }

        public SelectableChartModel KdChart { get; }

        public SelectableChartModel OnOffRateChart { get; }

        public bool HaveKdChart => KdChart != null;

        public bool HaveOnOffRateChart => OnOffRateChart != null;

        public bool HaveHeatMaps => Groups.Any(g => g.HeatMapSettings != null);

        public bool HaveBinCharts => Groups.Any(g => g.BinChartSettings != null);

        public List<ReportChart> KdChartModels => (_data as ReportEvaluationItemKineticsAffinity)?.KdCurveGroup?.Charts ?? new List<ReportChart>();

        public List<ReportChart> OnOffRateChartModels => (_data as ReportEvaluationItemKineticsAffinity)?.OnOffRateCurveGroup?.Charts ?? new List<ReportChart>();

        public bool IsAffinityItem => (_data as ReportEvaluationItemKineticsAffinity)?.IsAffinityThumbnailType ?? false;

        public bool IsDetailedThumbnailItem => (_data as ReportEvaluationItemKineticsAffinity)?.ThumbnailSize == ReportThumbnailSize.Detailed;

        /// <summary>
        /// Items of a GxP published procedure keep the settings of their method.
        /// </summary>
        public bool IsLocked => _data.IsGxPPublishedProcedure;

        public bool IsEpitope() => _data is ReportEvaluationItemEpitopeBinning;

        public bool IsNoneSelected() => CurrentSelectionState() == SelectionState.None;

        public SelectionState CurrentSelectionState()
        {
            var states = Groups.Select(g => g.CurrentSelectionState())
                .Concat(new[] { KdChart, OnOffRateChart }.Where(c => c != null).Select(c => c.CurrentSelectionState()))
                .Concat(Tables.Select(t => t.Rows.CurrentSelectionState())).ToList();
            if (states.Any() && states.All(s => s == SelectionState.All))
            {
                return SelectionState.All;
            }
            return states.All(s => s == SelectionState.None) ? SelectionState.None : SelectionState.Some;
        }

        public void SelectAll()
        {
            Groups.ForEach(g => g.SelectAll());
            KdChart?.SelectAll();
            OnOffRateChart?.SelectAll();
            Tables.ForEach(t => t.SelectAllRows());
        }

        public void DeselectAll()
        {
            Groups.ForEach(g => g.DeselectAll());
            KdChart?.DeselectAll();
            OnOffRateChart?.DeselectAll();
            Tables.ForEach(t => t.DeselectAllRows());
        }

        private static SelectableImageModel Image(Queue<SelectableItemEntity> entries, ReportImage image)
        {
            return image == null || entries.Count == 0 ? null : new SelectableImageModel(entries.Dequeue(), ToImageSource(image));
        }

        private static ImageSource ToImageSource(ReportImage image)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new System.IO.MemoryStream(System.Convert.FromBase64String(image.Data));
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }
    }
}
