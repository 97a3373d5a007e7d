/*
 * Supplies the selected report point and response type for an axis, using the start key and
 * adjusted response as defaults until ConnectTo links another axis settings model, after which
 * both values are forwarded from it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling {
	public class ChByChSelectedReportPointProvider : IAxisSettingsModel {
		private IAxisSettingsModel _axisSettings;
		private readonly ReportPointDataModelKey _startKey;

		public ChByChSelectedReportPointProvider(ReportPointDataModelKey startKey) {
			_startKey = startKey;
		}

		public void ConnectTo(IAxisSettingsModel axisSettings) {
			_axisSettings = axisSettings;
		}

		public ReportPointDataModelKey SelectedReportPoint => _axisSettings == null ? _startKey : _axisSettings.SelectedReportPoint;

		public ResponseType SelectedResponseType => _axisSettings == null ? ResponseType.AdjustedResponse : _axisSettings.SelectedResponseType;
	}
}
