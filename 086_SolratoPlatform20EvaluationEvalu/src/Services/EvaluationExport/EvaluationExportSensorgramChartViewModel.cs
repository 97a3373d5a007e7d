/*
 * Wraps an existing sensorgram chart view model so that export code can bind to it through a
 * property-change-aware object.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
	public class EvaluationExportSensorgramChartViewModel : PropertyChangedNotifier
	{
		/// <summary>
		/// The chart is set once in the constructor and never replaced.
		/// </summary>
		public SensorgramChartViewModel SensorgramChartViewModel { get; }

		public EvaluationExportSensorgramChartViewModel(SensorgramChartViewModel sensorgramChartViewModel)
		{
			SensorgramChartViewModel = sensorgramChartViewModel;
		}
	}
}
