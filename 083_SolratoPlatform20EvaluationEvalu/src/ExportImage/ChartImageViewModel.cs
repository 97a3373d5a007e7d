/*
 * Wraps a thumbnail chart view model with a key and a chart size so the chart can sit among the
 * other image items in an export. The selection members return fixed values: no command, never
 * primary or secondary selected, and the item is always shown in the export.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using System.Windows.Input;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public class ChartImageViewModel
        : PropertyChangedNotifier, IImageViewModel, IThumbnailViewModel, IStandardThumbnailViewModel
    {
        public ICommand SelectItemCommand => null;
        public bool IsPrimarySelected => false;
        public bool IsSecondarySelected => false;
        public ThumbnailChartSize ThumbnailChartSize { get; }
        public ThumbnailChartViewModel ChartViewModel { get; }
        /// <summary>
        /// The key doubles as the group name, and the collapsed name repeats it unchanged.
        /// </summary>
        public string GroupName => Key;
        public string GroupNameWhenCollapsed => GroupName;
        public string Key { get; }
        public bool ShowInExport => true;

        public ChartImageViewModel(ThumbnailChartViewModel evaluationChartViewModel, string key, ThumbnailChartSize chartSize)
        {
            ChartViewModel = evaluationChartViewModel;
            Key = key;
            ThumbnailChartSize = chartSize;
        }
    }
}
