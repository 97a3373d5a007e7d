namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by client viewmodel to hide implementation.")]
    public interface IStandardThumbnailViewModel
    {
        /// <summary>
        /// Gets the chart view model.
        /// </summary>
        /// <value>
        /// The chart view model.
        /// </value>
        ThumbnailChartViewModel ChartViewModel { get; }

        /// <summary>
        /// Group the thumbnail belongs to.
        /// </summary>
        string GroupName { get; }
    }
}
