/*
 * Exposes the adjusted-curves flag stored on the machine-learning plot entity, and reports
 * adjusted response as active only when that flag is set and the left axis has the adjusted
 * response type selected. ConnectAxisSettings must be called before IsAdjustedResponseActive is
 * read, because that property reads the connected settings.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling {
	public class PlotSensorgramChartSettingsModel : IAdjustedResponseCallback {
		private PlotChartAxisSettings _axisSettingsModel;
		private readonly BlsMachineLearningEntity _entity;

		public PlotSensorgramChartSettingsModel(BlsMachineLearningEntity entity) {
			_entity = entity;
		}

		public void ConnectAxisSettings(PlotChartAxisSettings settings) {
			_axisSettingsModel = settings;
		}

		public bool IsAdjustedResponseActive =>
			_axisSettingsModel.LeftAxis.SelectedResponseType == ResponseType.AdjustedResponse && ShowAdjustedCurves;

		public bool ShowAdjustedCurves {
			get => _entity.ShowAdjustedCurves;
			set => _entity.ShowAdjustedCurves = value;
		}
	}
}
