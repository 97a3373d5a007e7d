/*
 * Exports one series of a kinetics/affinity evaluation as a line chart holding its sample
 * sensorgrams and its fitted curves. A series view model is created from the dashboard thumbnails
 * and yields the sample curve view models, using the model's excluded-data and marker flags. The
 * chart helper builds the chart and a curve-key-to-legend-key map from those curves, and that map
 * must exist before the sample curves are added. Each sample curve is then converted with
 * metadata, colour, XY data, optional affinity ranges and its legend key. If the series has a
 * valid fit, fit curves are evaluated at the first sample curve's x values and added to
 * FittedCurves.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Common.Resources.Styles;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
  internal class ExportServiceKineticsAffinitySamplesChart
  {
    /// <summary>
    /// hiddenSeriesGroupKeys is passed unchanged to the chart helper.
    /// </summary>
    internal static Chart CreateSamplesChartWithCurves(
      KineticsAffinityViewModel kineticsAffinityViewModel,
      SeriesModel series,
      IEnumerable<string> hiddenSeriesGroupKeys,
      KineticsAffinityModel kineticsAffinityModel)
    {
      SeriesViewModel seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
      List<KineticsCurveViewModel> curveViewModels = GetKineticsCurveViewModels(seriesViewModel, kineticsAffinityModel);
      // Only the curve models are passed to chart creation; the helper uses them to build the
      // legend map.
      IEnumerable<ICurveModel> curveModels = curveViewModels.Select(curveViewModel => (ICurveModel)curveViewModel.Curve);
      (Chart chart, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary) = CreateSampleChart(kineticsAffinityViewModel, series, hiddenSeriesGroupKeys, curveModels);

      // One marker provider, built from the model's marker model, is shared by all sample curves.
      AddSampleCurves(curveViewModels, series, curveKeyToLegendKeyDictionary, kineticsAffinityModel.VariableAndResponseInjectionProvider, new MarkerProvider(kineticsAffinityModel.MarkerModel), chart);

      // Fit curves go to chart.FittedCurves, separate from the sample curves in chart.Curves.
      AddFitCurves(seriesViewModel, curveViewModels, chart);

      return chart;
    }

    private static (Chart chart, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary) CreateSampleChart(
      KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, IEnumerable<string> hiddenSeriesGroupKeys,
      IEnumerable<ICurveModel> curveModels)
    {
      KineticsAffinityModel model = kineticsAffinityViewModel.Model;
      ChartSettingsViewModel chartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.SamplesChartSettingsViewModel;

      // The caption comes from the samples chart caption model, with a system caption built for
      // this series as the default.
      ChartCaptionModel captionModel = model.SamplesChartCaptionModel;
      string defaultSystemCaption = model.CreateSamplesSystemCaption(series);
      return ExportServiceKineticsAffinityChartHelper.CreateChart(kineticsAffinityViewModel, series,
        hiddenSeriesGroupKeys, curveModels, ChartType.Line, chartSettingsViewModel, captionModel, defaultSystemCaption);
    }

    private static List<KineticsCurveViewModel> GetKineticsCurveViewModels(
      SeriesViewModel seriesViewModel, KineticsAffinityModel kineticsAffinityModel)
    {
      // Each curve returned must be a KineticsCurveViewModel, or the cast throws
      // InvalidCastException.
      return seriesViewModel.KineticsSampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown)
        .Select(chartCurve => (KineticsCurveViewModel)chartCurve).ToList();
    }

    private static void AddSampleCurves(
      List<KineticsCurveViewModel> curveViewModels, SeriesModel series,
      CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
      IMarkerProvider markerProvider, Chart chart)
    {
      foreach (KineticsCurveViewModel kinCurveViewModel in curveViewModels)
      {
        Curve curve = CreateSampleCurve(kinCurveViewModel, series, curveKeyToLegendKeyDictionary, variableAndResponseInjectionProvider, markerProvider);
        chart.Curves.Add(curve);
      }
    }

    private static Curve CreateSampleCurve(KineticsCurveViewModel curveViewModel, SeriesModel series,
      CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IMarkerProvider markerProvider)
    {
      KinCurveModel kinCurveModel = curveViewModel.Curve;
      // The curve's identifier is its curve key text.
      Curve curve = CurveFactory.CreateCurve(CurveType.Sensorgram, kinCurveModel.CurveKey.AsString());
      ExportServiceCurveHelper.SetCurveMetadata(curve, kinCurveModel, variableAndResponseInjectionProvider, markerProvider);
      // CurveColorRgb should come after SetCurveMetadata because SetCurveMetadata overwrites the value.
      curve.DisplayProperties.CurveColorRgb = curveViewModel.Color.ToString();

      // The XY data is copied after the metadata and colour are set.
      ExportServiceCurveHelper.CopyXyValuesToApiCurve(kinCurveModel.XyValues, curve);

      // In the Classic UI, kinetics sensorgram curves has an affinity  curve range.
      if (series.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics || series.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity)
      {
        curve.SensorgramProperties.MeasurementRangeProperties = new MeasurementRangeProperties();
        curve.SensorgramProperties.MeasurementRangeProperties.MeasurementRanges = CreateAffinityRanges(series, kinCurveModel, variableAndResponseInjectionProvider);
      }

      // Looks up the legend key in the map built by CreateSampleChart.
      curve.DisplayProperties.LegendKey = curveKeyToLegendKeyDictionary.GetLegendKeyFor(kinCurveModel.CurveKey);
      return curve;
    }

    private static void AddFitCurves(SeriesViewModel seriesViewModel, IEnumerable<KineticsCurveViewModel> curveViewModels, Chart chart)
    {
      // Without a valid fit, no fitted curves are added; the sample curves are still exported.
      if (!seriesViewModel.IsMissingValidFit())
      {
        // Only the fit curves are used; any residual curves in the result are ignored.
        List<ICalculatedCurve> fitCurves = seriesViewModel.GetFitsAndResidualCurves(false).FitCurves;
        foreach (ICalculatedCurve fitCurve in fitCurves)
        {
          Curve curve = CreatedFitCurve(fitCurve, curveViewModels);
          chart.FittedCurves.Add(curve);
        }
      }
    }

    private static Curve CreatedFitCurve(ICalculatedCurve fitCurve, IEnumerable<KineticsCurveViewModel> curveViewModels)
    {
      // The fit curve's tooltip serves as its key.
      string calculationDefinitionKey = fitCurve.Tooltip;
      // A fit curve is created as a General curve, not a Sensorgram.
      Curve fitApiCurve = CurveFactory.CreateCurve(CurveType.General, calculationDefinitionKey);
      // Every fit curve gets the same fixed fit colour.
      System.Windows.Media.SolidColorBrush color = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
      fitApiCurve.DisplayProperties.CurveColorRgb = color.ToString();

      double minX = fitCurve.CurveDataBounds.MinX;
      double maxX = fitCurve.CurveDataBounds.MaxX;

      // The x grid comes from the first sample curve, clipped to the fit's bounds with both ends
      // included. For example, x values 0, 10, 20 and 30 with bounds 5 to 25 give 10 and 20.
      // curveViewModels must not be empty here, because First throws on an empty sequence.
      float[] xFloatValues = curveViewModels.First().Curve.XyValues.XValues.Where(x => x >= minX && x <= maxX).ToArray();
      double[] xDoubleValues = System.Array.ConvertAll(xFloatValues, System.Convert.ToDouble);
      // The fit is evaluated at exactly those x values, so yValues has the same length as
      // xDoubleValues.
      double[] yValues = fitCurve.CalculateYValues(xDoubleValues);

      fitApiCurve.XValues.Values = ExportServiceCurveHelper.CopyDoubleArrayToList(xDoubleValues);
      fitApiCurve.YValues.Values = ExportServiceCurveHelper.CopyDoubleArrayToList(yValues);

      return fitApiCurve;
    }

    private static List<MeasurementRange> CreateAffinityRanges(SeriesModel series, KinCurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
    {
      // Sample series use the currently selected affinity range that is stored in the series model.
      IEnumerable<ICurveRange> ranges = AffinityRangeViewModel.CreateAffinityRanges(series.AffinityRange, curve, true);
      List<MeasurementRange> measurementRanges = new List<MeasurementRange>();

      foreach (ICurveRange range in ranges)
      {
        MeasurementRange measurementRange = new MeasurementRange
        {
          StartPointX = DoubleBase64Factory.CreateDoubleBase64((float)range.StartPoint.X),
          StartPointY = DoubleBase64Factory.CreateDoubleBase64(range.StartPoint.Y),
          CenterPointX = DoubleBase64Factory.CreateDoubleBase64((float)range.CenterPoint.X),
          CenterPointY = DoubleBase64Factory.CreateDoubleBase64(range.CenterPoint.Y),
          EndPointX = DoubleBase64Factory.CreateDoubleBase64((float)range.EndPoint.X),
          EndPointY = DoubleBase64Factory.CreateDoubleBase64(range.EndPoint.Y)
        };
        // Ranges keep the order returned by CreateAffinityRanges.
        measurementRanges.Add(measurementRange);
      }

      return measurementRanges;
    }
  }
}
