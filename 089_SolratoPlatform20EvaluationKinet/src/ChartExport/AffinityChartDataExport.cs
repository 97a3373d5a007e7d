/*
 * Writes the affinity chart of the last selected series as text. It first adds each sample curve's
 * affinity points (response against molar concentration), then adds one fitted curve when a valid
 * affinity fit exists. All of it goes into a CurveToTextConverter using the current culture, which
 * writes everything to the stream at the end.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
	public class AffinityChartDataExport : IDataExport
	{
		private readonly KineticsAffinityModel _model;

		public AffinityChartDataExport(KineticsAffinityModel model)
		{
			_model = model;
		}

		public void SaveTo(Stream stream)
		{
			var series = _model.SeriesSelection.LastSelected;
			// With no selected series, nothing at all is written to the stream.
			if (series == null)
			{
				return;
			}
			var converter = new CurveToTextConverter(CultureInfo.CurrentCulture);
			AddAffinityPoints(series, converter);
			AddAffinityCurves(series, converter);

			converter.ExportTo(stream);
		}

		private void AddAffinityCurves(SeriesModel series, CurveToTextConverter exporter)
		{
			var fitModel = series.CurrentFitModelAffinity;

			if (fitModel == null || !fitModel.Results.IsValid)
			{
				return;
			}

			// X values come from the sample curves and the thumbnail log-axis and extrapolation
			// settings. A null array ends the export with only the points added.
			var xArray = FitModelAffinity.CreateXArray(series.SampleCurves, _model.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale,
				_model.ThumbnailSettings.ExtrapolateAffinityCurves);
			if (xArray == null)
			{
				return;
			}
			var yArray = fitModel.CreateYArray(xArray);
			if (yArray != null)
			{
				exporter.AddCurve("Req vs Conc", xArray, yArray);
			}
		}

		private void AddAffinityPoints(SeriesModel series, CurveToTextConverter exporter)
		{
			foreach (var curve in series.SampleCurves)
			{
				// Null points are dropped. A point whose curve is excluded by its markers is kept
				// only when excluded data is shown.
				foreach (var point in curve.AffinityPoints.Where(p => p != null).Where(p => _model.IsExcludedDataShown || p.Curve.Markers.Included))
				{
					exporter.AddPoint(CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curve, curve.VariableAndResponseInjectionProvider),
						point.MolarConcentration, point.Response);
				}
			}
		}
	}
}
