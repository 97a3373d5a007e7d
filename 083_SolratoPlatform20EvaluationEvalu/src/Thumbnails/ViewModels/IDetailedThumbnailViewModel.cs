using System.Collections.ObjectModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "VM exist as interfaces.")]
    public interface IDetailedThumbnailViewModel
    {
        /// <summary>
        /// Detailed thumbnail shows group, run and curve identity plus two parameter lists.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Gets the run name.
        /// </summary>
        /// <value>
        /// The run.
        /// </value>
        string Run { get; }

        /// <summary>
        /// Gets the ligand.
        /// </summary>
        /// <value>
        /// The ligand.
        /// </value>
        string Ligand
        {
            get;
        }

        /// <summary>
        /// Gets the sample.
        /// </summary>
        /// <value>
        /// The sample.
        /// </value>
        string Sample { get; }

        /// <summary>
        /// Gets the curve.
        /// </summary>
        /// <value>
        /// The curve.
        /// </value>
        string Curve { get; }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        /// <value>
        /// The temperature.
        /// </value>
        string Temperature { get; }

        /// <summary>
        /// Gets the result status.
        /// </summary>
        /// <value>
        /// The result status.
        /// </value>
        ResultStatusType ResultStatus { get; }

        /// <summary>
        /// Gets the chart view model.
        /// </summary>
        /// <value>
        /// The chart view model.
        /// </value>
        ThumbnailChartViewModel ChartViewModel { get; }

        /// <summary>
        /// First parameter list; Parameters2 holds a second list.
        /// </summary>
        ObservableCollection<IParameterDetail> Parameters { get; }

        ObservableCollection<IParameterDetail> Parameters2 { get; }
    }
}
