using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    /// <summary>
    /// One image view model per curve group. Wraps and exposes one <see cref="CurveGroupViewModel"/> just so that the
    /// export thumbnail chart can have its own copy of the protected underlying <see cref="ChartSettingsViewModel"/> and
    /// <see cref="CaptionViewModel"/>.
    /// </summary>
    public class ImageViewModel : CurveGroupViewModel, IImageViewModel
    {
        /// <summary>
        /// <see cref="CurveGroupViewModel"/> exposed for export thumbnail chart model construction.
        /// </summary>
        public CurveGroupViewModel CurveGroupViewModel { get; private set; }

        /// <summary>
        /// Chart view model.
        /// </summary>
        public override Thumbnails.ViewModels.ThumbnailChartViewModel ChartViewModel { get; }

        /// <summary>
        /// Group key.
        /// </summary>
        public string Key => Group.GroupKey;

        /// <summary>
        /// Size of the thumbnail chart.
        /// </summary>
        public override ThumbnailChartSize ThumbnailChartSize { get; }

        /// <summary>
        /// Whether the chart should be shown in export.
        /// </summary>
        public bool ShowInExport { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModel">The curve group view model.</param>
        /// <param name="chartSize">The desired chart size.</param>
        /// <param name="showInExport">Whether or not the chart should be shown in export.</param>
        public ImageViewModel(CurveGroupViewModel viewModel, ThumbnailChartSize chartSize, bool showInExport)
            : base(PassThroughNonNull(viewModel).Group, viewModel.Settings, new ImageThumbnailGroups(viewModel.GroupSelection))
        {
            // The wrapped model's chart view model is shared, not rebuilt, so the thumbnail draws
            // the same curves as the source group.
            ChartViewModel = viewModel.ChartViewModel;
            CurveGroupViewModel = viewModel;
            ThumbnailChartSize = chartSize;
            ShowInExport = showInExport;
        }

        /// <summary>
        /// Runs inside the base constructor call, so a null view model throws ArgumentNullException
        /// before its Group or Settings are read.
        /// </summary>
        private static CurveGroupViewModel PassThroughNonNull(CurveGroupViewModel viewModel)
        {
            return viewModel ?? throw new System.ArgumentNullException(nameof(viewModel));
        }
    }
}
