/*
 * Exports, for the last selected series, each included sample curve minus the kinetics fit
 * evaluated at its x values, within the fit's time limits. SaveTo first checks that a series is
 * selected and that its shown curves (included ones, or all when excluded data is shown) are not
 * empty. Nothing is written otherwise. The curves that are exported come from the fit's series.
 * Without a valid fit, the exporter is still written but holds no curves.
 */
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
    public class ReferenceChartDataExport : IDataExport
    {
        private readonly KineticsAffinityModel _model;

        public ReferenceChartDataExport(KineticsAffinityModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            SeriesModel series = _model.SeriesSelection.LastSelected;

            if (series == null)
            {
                return;
            }

            var includedKinCurvesModels = series.SampleCurves.Where(c => c.Markers.Included || _model.IsExcludedDataShown).ToList();

            if (!includedKinCurvesModels.Any())
            {
                return;
            }

            var exporter = new CurveToTextConverter(System.Globalization.CultureInfo.CurrentCulture);

            AddReferenceCurves(series, exporter);

            exporter.ExportTo(stream);
        }

        private static void AddReferenceCurves(SeriesModel series, CurveToTextConverter exporter)
        {
            FitModelKinetics fitModelKinetics = series.CurrentFitModelKinetics;

            if (fitModelKinetics == null || !fitModelKinetics.Results.IsValid)
            {
                return;
            }

            foreach (KinCurveModel model in fitModelKinetics.Series.AllIncludedSampleCurves)
            {
                var startStop = fitModelKinetics.Settings.GetTimeLimits(model);

                // Points are restricted to the fit's start and stop times. The loop below expects
                // yValues and the calculated array to be as long as xValues.
                ArrayResults xyValues = model.XyValues.CreateArrays(startStop.StartTime, startStop.StopTime, true);

                double[] xValues = xyValues.XValues();

                double[] yValues = xyValues.YValues();

                var calculator = new CurveCalculatorKinetics(fitModelKinetics, model);

                double[] reference = calculator.Calculate(xValues);

                // Each entry is overwritten in place with measured minus fitted, so y 5.0 and fit
                // 4.2 give 0.8.
                for (int i = 0; i <= xValues.Length - 1; i++)
                {
                    reference[i] = yValues[i] - reference[i];
                }

                exporter.AddCurve(CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(model, model.VariableAndResponseInjectionProvider), xValues, reference);
            }
        }
    }
}
