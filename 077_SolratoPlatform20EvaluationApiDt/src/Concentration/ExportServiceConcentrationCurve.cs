/*
 * Converts the concentration evaluation's dashboard state into API chart objects, one curve group
 * per thumbnail group. AddCurveData walks the groups and, unless chart data is excluded, builds a
 * calibration, a control sample and a sample chart for each one. Each chart gets one single-point
 * curve per measured point, filtered by whether excluded data is shown. The calibration curve type
 * setting decides how calibration points are colored and projected, and whether fitted calibration
 * or trend curves are overlaid. Errors are not thrown to the caller but reported through the
 * returned result.
 */
using System;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.Concentration;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Concentration
{
  static class ExportServiceConcentrationCurve
  {
    /// <summary>
    /// Mutates evalItem in place and returns a result object that is marked failed only when an
    /// exception is caught. Groups processed before the failure stay on evalItem, so a failed
    /// result can come with partially filled curve groups.
    /// </summary>
    internal static EvaluationExportResult AddCurveData(EvaluationItem evalItem, ConcentrationViewModel concentrationViewModel, bool isExcludeChartData)
    {
      EvaluationExportResult result = new EvaluationExportResult();
      try
      {
        ConcentrationModel model = concentrationViewModel.Model;
        // Cast throws if a group is not a ConcentrationThumbnailViewModel, and that exception ends
        // up in the failed result below.
        foreach (var thumbnailViewModel in concentrationViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel.Groups.Cast<ConcentrationThumbnailViewModel>())
        {
          ConcentrationThumbnailGroupModel thumbnailGroup = thumbnailViewModel.Group;
          // The same GroupKey is written to this CurveGroup and to the concentration-specific
          // group below, which lets consumers pair the two lists.
          CurveGroup curveGroup = new CurveGroup() { GroupKey = thumbnailGroup.GroupKey };
          // With chart data excluded, an empty CurveGroup is still added, so group keys and
          // captions are exported either way.
          if (!isExcludeChartData)
          {
            // calibration chart
            Chart calibrationChart = ExportServiceConcentrationChart.CreateCalibrationChart(concentrationViewModel, model, thumbnailViewModel, thumbnailGroup);
            // The marker provider is built once per group here, while the control sample and
            // sample charts build a new one for every point.
            SetCalibrationChartCurves(concentrationViewModel, thumbnailGroup, new MarkerProvider(model.MarkerModel), calibrationChart);
            curveGroup.Charts.Add(calibrationChart);

            // control sample chart
            Chart controlSampleChart = ExportServiceConcentrationChart.CreateControlSampleChart(concentrationViewModel, model, thumbnailViewModel);
            SetControlSampleChartCurves(concentrationViewModel, thumbnailGroup, controlSampleChart);
            curveGroup.Charts.Add(controlSampleChart);

            // sample chart
            Chart sampleChart = ExportServiceConcentrationChart.CreateSampleChart(concentrationViewModel, model, thumbnailViewModel, thumbnailGroup);
            SetSampleChartCurves(concentrationViewModel, thumbnailGroup, sampleChart);
            curveGroup.Charts.Add(sampleChart);
          }
          evalItem.CurveGroups.Add(curveGroup);

          // concentration CurveGroup specific
          var concentrationCurveGroup = new ConcentrationCurveGroup { GroupKey = thumbnailGroup.GroupKey, MultiThumbnailCaption = thumbnailViewModel.GroupName };
          evalItem.EvaluationItemTypeSpecific.Concentration.CurveGroups.Add(concentrationCurveGroup);
        }
      }
      catch (Exception ex)
      {
        result.IsSuccess = false;
        result.ErrorDescription = "Failed to add concentration curve data.";
        result.ErrorDescriptionDetailed = ex.Message;
      }
      return result;
    }

    private static void SetCalibrationChartCurves(
      ConcentrationViewModel concentrationViewModel,
      ConcentrationThumbnailGroupModel thumbnailGroup,
      IMarkerProvider markerProvider,
      Chart chart)
    {
      // Points from all calibration curves of the group are flattened into one list; the
      // excluded-data setting picks whether excluded points are exported too.
      var calibrationPoints = concentrationViewModel.IsExcludedDataShown ?
        thumbnailGroup.CalibrationCurves.SelectMany(c => c.IncludedAndExcludedCalibrationPoints).ToList() :
        thumbnailGroup.CalibrationCurves.SelectMany(c => c.IncludedCalibrationPoints).ToList();

      var model = concentrationViewModel.Model;
      // Normalization mode and the selected data label are read once and reused for every point of
      // this chart.
      ChannelNormalizationMode mode = model.BestChannelNormalizationMode;
      CurveSourceColumnModel dataLabel = model.CalibrationChart.DataLabels.Selected;
      foreach (var point in calibrationPoints)
      {
        // Each point becomes its own curve keyed by the point's curve key and holding exactly one
        // X/Y pair.
        var curve = CurveFactory.CreateCurve(CurveType.General, point.CurveKey.AsString());
        chart.Curves.Add(curve);

        ExportServiceCurveHelper.SetCurveMetadata(curve, point.Curve, model.VariableAndResponseInjectionProvider, markerProvider);

        SetCalibrationColorAndXyValues(concentrationViewModel, point, mode, curve);

        SetDataLabel(dataLabel, point, curve);
      }

      var colorMap = concentrationViewModel.ColorMap;
      bool isLogarithmic = concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel.XAxis.IsLogarithmic;
      // The same switch appears in SetCalibrationColorAndXyValues, so the point projection and the
      // fitted curves always follow the same curve type; an unhandled value throws and makes
      // AddCurveData report failure.
      switch (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType)
      {
        case CalibrationCurveType.Preceding:
        case CalibrationCurveType.Average:
          SetFittedCalibrationCurves(thumbnailGroup, mode, colorMap, isLogarithmic, chart);
          break;

        case CalibrationCurveType.Trends:
          SetFittedTrendCurves(thumbnailGroup, mode, colorMap, isLogarithmic, chart);
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(concentrationViewModel), "Unhandled CalibrationCurveType value.");
      }
    }

    /// <summary>
    /// A null selection leaves the curve's DataLabel untouched rather than clearing it.
    /// </summary>
    private static void SetDataLabel(CurveSourceColumnModel dataLabel, PointModel point, Curve curve)
    {
      if (dataLabel != null)
      {
        curve.DataLabel = ConcentrationColumnDisplayNames.Format(point.Curve, dataLabel);
      }
    }

    /// <summary>
    /// Unlike the other two charts, the control sample chart gets no fitted curves, only its
    /// points.
    /// </summary>
    private static void SetControlSampleChartCurves(
      ConcentrationViewModel concentrationViewModel,
      ConcentrationThumbnailGroupModel thumbnailGroup,
      Chart chart)
    {
      var points = thumbnailGroup.IncludedAndExcludedControlSamplePoints;
      // Filtering happens only when excluded data is hidden; otherwise the group's list is used as
      // it is.
      var controlSamplePoints = !concentrationViewModel.IsExcludedDataShown ?
        points.Where(p => p.Included).ToList() :
        points;

      var model = concentrationViewModel.Model;
      ChannelNormalizationMode mode = model.BestChannelNormalizationMode;
      CurveSourceColumnModel dataLabel = model.ControlSampleChart.DataLabels.Selected;
      foreach (var point in controlSamplePoints)
      {
        var curve = CurveFactory.CreateCurve(CurveType.General, point.CurveKey.AsString());
        chart.Curves.Add(curve);

        ExportServiceCurveHelper.SetCurveMetadata(curve, point.Curve, model.VariableAndResponseInjectionProvider, new MarkerProvider(model.MarkerModel));

        SetControlSampleColorAndXyValues(point, mode, curve);

        SetDataLabel(dataLabel, point, curve);
      }
    }

    private static void SetSampleChartCurves(
      ConcentrationViewModel concentrationViewModel,
      ConcentrationThumbnailGroupModel thumbnailGroup,
      Chart chart)
    {
      var points = thumbnailGroup.IncludedAndExcludedSamplePoints;
      // Same filtering rule as the control sample chart: only included points unless excluded data
      // is shown.
      var samplePoints = !concentrationViewModel.IsExcludedDataShown ?
        points.Where(p => p.Included).ToList() :
        points;

      var model = concentrationViewModel.Model;
      ChannelNormalizationMode mode = model.BestChannelNormalizationMode;
      CurveSourceColumnModel dataLabel = model.SampleChart.DataLabels.Selected;
      foreach (var point in samplePoints)
      {
        var curve = CurveFactory.CreateCurve(CurveType.General, point.CurveKey.AsString());
        chart.Curves.Add(curve);

        ExportServiceCurveHelper.SetCurveMetadata(curve, point.Curve, model.VariableAndResponseInjectionProvider, new MarkerProvider(model.MarkerModel));

        SetSampleColorAndXyValues(point, mode, curve);

        SetDataLabel(dataLabel, point, curve);
      }

      // no fitted curves with linear calibration
      if (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType == CalibrationCurveType.Trends)
      {
        return;
      }

      // The log or linear sampling of the overlaid fitted curves follows the calibration chart's X
      // axis setting, not a sample chart setting.
      var colorMap = concentrationViewModel.ColorMap;
      bool isLogarithmic = concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel.XAxis.IsLogarithmic;
      SetFittedCalibrationCurves(thumbnailGroup, mode, colorMap, isLogarithmic, chart);
    }

    /// <summary>
    /// Builds fitted curve view models from the group's calibration curves, used by both the
    /// calibration chart and the sample chart.
    /// </summary>
    private static void SetFittedCalibrationCurves(
      ConcentrationThumbnailGroupModel thumbnailGroup,
      ChannelNormalizationMode mode,
      ConcentrationColorMap colorMap,
      bool isLogaritmic,
      Chart chart)
    {
      var curveViewModels = ConcentrationChartCurves.CreateCalibrationCurveViewModels(thumbnailGroup.CalibrationCurves, mode, colorMap);
      SetFittedCurves(thumbnailGroup.GroupKey, curveViewModels, isLogaritmic, chart);
    }

    /// <summary>
    /// Builds fitted curve view models from the group's calibration trends; only used for the
    /// calibration chart when the curve type is Trends.
    /// </summary>
    private static void SetFittedTrendCurves(
      ConcentrationThumbnailGroupModel thumbnailGroup,
      ChannelNormalizationMode mode,
      ConcentrationColorMap colorMap,
      bool isLogaritmic,
      Chart chart)
    {
      var curveViewModels = ConcentrationChartCurves.CreateTrendCurveViewModels(thumbnailGroup.CalibrationTrends, mode, colorMap);
      SetFittedCurves(thumbnailGroup.GroupKey, curveViewModels, isLogaritmic, chart);
    }

    /// <summary>
    /// Each fitted curve is sampled at 100 X values spread across its own data bounds, linearly or
    /// logarithmically, and the view model computes the matching Y values. Points and fitted curves
    /// are kept in separate lists on the chart (Curves and FittedCurves).
    /// </summary>
    private static void SetFittedCurves(
      string groupKey, 
      System.Collections.Generic.IEnumerable<ICalibrationOrTrendCurveViewModel> curveViewModels,
      bool isLogarithmic,
      Chart chart)
    {
      foreach (var curveViewModel in curveViewModels)
      {
        // Every fitted curve of a group gets the same source key derived from the group key, so
        // within a chart they are told apart only by LegendKey.
        var curve = CurveFactory.CreateCurve(CurveType.General, FitCurveSourceKeyProvider.CreateGroupSourceKeyForFitCurve(groupKey));
        chart.FittedCurves.Add(curve);
        
        double[] xValues = !isLogarithmic ?
          ArrayFactory.CreateLinearArray(curveViewModel.CurveDataBounds.MinX, curveViewModel.CurveDataBounds.MaxX, 100) :
          ArrayFactory.CreateLogarithmicArray(curveViewModel.CurveDataBounds.MinX, curveViewModel.CurveDataBounds.MaxX, 100);
        var yValues = curveViewModel.CalculateYValues(xValues);

        // X and Y arrays are appended together, so each fitted curve has matching value counts as
        // long as CalculateYValues returns one Y per X.
        curve.XValues.Values.AddRange(xValues);
        curve.YValues.Values.AddRange(yValues);

        curve.DisplayProperties.CurveColorRgb = curveViewModel.Color.ToString();
        curve.DisplayProperties.LegendKey = curveViewModel.Number;
      }
    }

    /// <summary>
    /// Sets color and the single X/Y value of a calibration point curve. Preceding and Average take
    /// the color from the color map and use the calibration projection; Trends uses
    /// CreateBlackPoints coloring and the trend projection.
    /// </summary>
    private static void SetCalibrationColorAndXyValues(
      ConcentrationViewModel concentrationViewModel,
      PointModel point,
      ChannelNormalizationMode mode,
      Curve curve)
    {
      System.Windows.Point? calibrationPoint;
      switch (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType)
      {
        case CalibrationCurveType.Preceding:
        case CalibrationCurveType.Average:
          ChartColor chartColor = CalibrationChartViewModel.PointColor(point, concentrationViewModel.ColorMap);
          curve.DisplayProperties.CurveColorRgb = ChartColors.GetBrushFromColor(chartColor).ToString();
          calibrationPoint = CalibrationChartViewModel.ToCalibrationPoint(point, mode);
          break;

        case CalibrationCurveType.Trends:
          ChartColor pointColor = ConcentrationChartPoints.CreateBlackPoints(point);
          curve.DisplayProperties.CurveColorRgb = ChartColors.GetBrushFromColor(pointColor).ToString();
          calibrationPoint = TrendChartViewModel.ToTrendPoint(point, mode);
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(concentrationViewModel), "Unhandled CalibrationCurveType value.");
      }
      // A point that cannot be projected is written as NaN rather than skipped, so every point
      // curve still holds exactly one X and one Y value.
      curve.XValues.Values.Add(calibrationPoint?.X ?? double.NaN);
      curve.YValues.Values.Add(calibrationPoint?.Y ?? double.NaN);
    }

    /// <summary>
    /// Control sample points use the same coloring and projection regardless of the calibration
    /// curve type.
    /// </summary>
    private static void SetControlSampleColorAndXyValues(
      PointModel point, 
      ChannelNormalizationMode mode,
      Curve curve)
    {
      ChartColor chartColor = ConcentrationChartPoints.CreateBlackPoints(point);
      curve.DisplayProperties.CurveColorRgb = ChartColors.GetBrushFromColor(chartColor).ToString();
      var controlSamplePoint = ControlSampleChartViewModel.ToControlSamplePoint(point, mode);
      // As for calibration points, a null projection becomes NaN so the curve keeps one value per
      // axis.
      curve.XValues.Values.Add(controlSamplePoint?.X ?? double.NaN);
      curve.YValues.Values.Add(controlSamplePoint?.Y ?? double.NaN);
    }

    /// <summary>
    /// Sample points also ignore the curve type for coloring; the type matters only for the fitted
    /// curves added in SetSampleChartCurves.
    /// </summary>
    private static void SetSampleColorAndXyValues(
      PointModel point,
      ChannelNormalizationMode mode, 
      Curve curve)
    {
      ChartColor chartColor = ConcentrationChartPoints.CreateBlackPoints(point);
      curve.DisplayProperties.CurveColorRgb = ChartColors.GetBrushFromColor(chartColor).ToString();
      var samplePoint = SampleChartViewModel.ToSamplePoint(point, mode);
      curve.XValues.Values.Add(samplePoint?.X ?? double.NaN);
      curve.YValues.Values.Add(samplePoint?.Y ?? double.NaN);
    }
  }
}
