/*
 * Writes the sensorgram chart's curves to a stream as text, one named column set per curve. Each
 * name combines the curve identity with its assigned injection solutions. Curves whose markers are
 * excluded are skipped unless the GUI state shows excluded data.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	public class EpitopeBinningSensorgramChartExport : IDataExport
	{
		private readonly SensorgramChartModel _model;
		private readonly IMarkersGuiState _guiState;
		private readonly EpitopeBinningAssignableInjectionsModel _assignableInjectionsModel;

		public EpitopeBinningSensorgramChartExport(SensorgramChartModel model, IMarkersGuiState guiState, EpitopeBinningAssignableInjectionsModel assignableInjectionsModel)
		{
			_model = model;
			_guiState = guiState;
			_assignableInjectionsModel = assignableInjectionsModel;
		}

		public void SaveTo(Stream stream)
		{
			CurveToTextConverter converter = new CurveToTextConverter(CultureInfo.CurrentCulture);

			// Included curves are always exported. Excluded curves are exported only while
			// excluded data is shown.
			foreach (var curve in _model.SensorgramCurves.Values.Where(c => _guiState.IsExcludedDataShown || c.Markers.Included))
			{
				var xyValues = curve.XyValues;
				// X values are widened to double to match the converter's input, and Y values are
				// passed as they are.
				converter.AddCurve(CurveNameBuilder.CreateCurveNameWithSolutionsFromAssignedInjections(curve, _assignableInjectionsModel), xyValues.XValues.Select(v => (double)v).ToArray(), xyValues.YValues);
			}

			converter.ExportTo(stream);
		}
	}
}
