/*
 * Writes the chart's sensorgram curves to a stream as text. Each curve that passes the exclusion
 * filter is trimmed of leading and trailing bad data and named with its solution and
 * concentration. It is then added to a converter that formats with the current culture, and the
 * converter writes all curves to the stream at the end.
 */
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
	public class SensorgramChartExport : IDataExport
	{
		private readonly SensorgramChartModel _model;
		private readonly IMarkersGuiState _guiState;
		private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

		public SensorgramChartExport(
			SensorgramChartModel model,
			IMarkersGuiState guiState,
			VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			_model = model;
			_guiState = guiState;
			_variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
		}

		public void SaveTo(Stream stream)
		{
			var exText = new CurveToTextConverter(CultureInfo.CurrentCulture);

			// A curve is exported when excluded data is shown or its markers mark it as included.
			// With excluded data hidden, excluded curves are left out of the file.
			foreach (var curveModel in _model.SensorgramCurves.Values.Where(c => _guiState.IsExcludedDataShown || c.Markers.Included))
			{
				var xyValues = curveModel.XyValues.CreateXyValuesWithLeadingAndTrailingBadDataRemoved();
				// X values are cast element by element to double for the converter, while Y values
				// are passed as they are. Both come from the trimmed copy, so they stay the same
				// length.
				exText.AddCurve(
					CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curveModel, _variableAndResponseInjectionProvider),
					xyValues.XValues.Select(v => (double) v).ToArray(),
					xyValues.YValues
					);
			}
			// Output is written once, after every curve is added; with no matching curves the
			// converter still gets one ExportTo call.
			exText.ExportTo(stream);
		}
	}
}
