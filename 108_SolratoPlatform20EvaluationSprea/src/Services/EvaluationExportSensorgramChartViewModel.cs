using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// View model for sensorgram chart used in export
    /// </summary>
    public class EvaluationExportSensorgramChartViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// The sensorgram chart view model
        /// </summary>
        public SensorgramChartViewModel SensorgramChartViewModel { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sensorgramChartViewModel">The sensorgram chart view model</param>
        public EvaluationExportSensorgramChartViewModel(SensorgramChartViewModel sensorgramChartViewModel)
        {
            // The chart view model is only wrapped. This export view model adds no change
            // notifications of its own.
            SensorgramChartViewModel = sensorgramChartViewModel;
        }
    }
}
