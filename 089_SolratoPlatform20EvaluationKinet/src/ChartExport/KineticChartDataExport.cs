/*
 * Exports the sample curves of the last selected series, each followed by its fitted curve when a
 * valid kinetics fit exists, as text to a stream. SaveTo keeps the curves marked included, or all
 * curves when excluded data is shown. It returns without writing anything if no series is selected
 * or no curve remains. The sample and fitted curves are built from the same trimmed x values, so
 * their rows line up in the output.
 */
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
    public class KineticChartDataExport : IDataExport
    {
        private readonly KineticsAffinityModel _model;

        public KineticChartDataExport(KineticsAffinityModel model)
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

            foreach (var curve in includedKinCurvesModels)
            {
                AddSampleCurve(curve, exporter);
                AddFitCurve(curve, series, exporter);
            }

            exporter.ExportTo(stream);
        }

        private static void AddSampleCurve(KinCurveModel curve, CurveToTextConverter exporter)
        {
            // Leading and trailing bad data are removed here. AddFitCurve trims the same way, so
            // its x axis matches this curve's.
            var xyValues = curve.XyValues.CreateXyValuesWithLeadingAndTrailingBadDataRemoved();
            string name = CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curve, curve.VariableAndResponseInjectionProvider);
            exporter.AddCurve(name, xyValues.XValues.Select(v => (double) v).ToArray(), xyValues.YValues);
        }

        private static void AddFitCurve(KinCurveModel curve, SeriesModel series, CurveToTextConverter exporter)
        {
            FitModelKinetics fitModelKinetics = series.CurrentFitModelKinetics;
            // Without a valid fit, only the sample curve is exported for this curve.
            if (fitModelKinetics == null || !fitModelKinetics.Results.IsValid)
            {
                return;
            }

            var xyValues = curve.XyValues.CreateXyValuesWithLeadingAndTrailingBadDataRemoved();
            var completeXValues = xyValues.CreateXValuesDouble();
            int completeSize = completeXValues.Length;

            if (completeSize == 0)
            {
                return;
            }

            StartStopTimes startStopTimes = fitModelKinetics.Settings.GetTimeLimits(curve);
            // The fit window is mapped to the nearest sample indices, so the fitted range starts
            // and ends on existing x values. Size counts both ends.
            int startIndex = xyValues.FindClosestIndex(startStopTimes.StartTime);
            int endIndex = xyValues.FindClosestIndex(startStopTimes.StopTime);
            int size = endIndex - startIndex + 1;

            var xValues = new double[size];
            System.Array.Copy(completeXValues, startIndex, xValues, 0, size);

            double[] fittedValues;
            // An ArithmeticException leaves this curve without a fitted series. Its sample curve
            // has already been added, so it stays in the export.
            try
            {
                fittedValues = new CurveCalculatorKinetics(fitModelKinetics, curve).Calculate(xValues);
            }
            catch (System.ArithmeticException)
            {
                return;
            }

            // Points outside the fit window are NaN, so the fitted curve has one value per sample
            // x. For example, 10 points with startIndex 2 and endIndex 6 give NaN at 0–1, fitted
            // values at 2–6 and NaN at 7–9.
            var completeFittedCurveValues = new double[completeSize];

            for(int i=0; i<startIndex; ++i)
            {
                completeFittedCurveValues[i] = double.NaN;
            }

            for (int i = 0; i < size; ++i)
            {
                completeFittedCurveValues[startIndex+i] = fittedValues[i];
            }

            for (int i = endIndex + 1; i < completeSize; ++i)
            {
                completeFittedCurveValues[i] = double.NaN;
            }

            string exportName = CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curve, curve.VariableAndResponseInjectionProvider) + "; Fitted";
            exporter.AddCurve(exportName, completeXValues, completeFittedCurveValues);
        }
    }
}
