/*
 * Builds an exported affinity scatter chart for one series from the kinetics-affinity view models.
 * CreateAffinityChartWithCurves is the entry point. It derives a series view model and asks it for
 * the affinity sample points. It then creates the chart and a curve-key-to-legend-key map through
 * the shared chart helper. Finally it appends one single-point curve per sample, then the fit
 * curves, then the boundary lines. Fit curves are evaluated over an x array from FitModelAffinity
 * and keep no points when the fit is invalid or yields nothing, and fit and boundary lines share
 * one shape-to-dash mapping.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity;

internal class ExportServiceKineticsAffinityPlotChart
{
    /// <summary>
    /// The chart has to be created respecting what the user currently sees in the GUI. Could be that he also inverted the curves.
    /// </summary>
    /// <param name="hiddenSeriesGroupKeys">Can be null</param>
    /// <param name="kineticsAffinityModel">Need to handle guiding curves: "If guiding curves shown, select appropriate marker setting".</param>
    /// <param name="isLogarithmicScale">Is the chart shown in logarithmic scale?</param>
    /// <param name="isIncludeGuidingCurves">Is User mode evaluation?</param>
    /// <see cref="ExportServiceKineticsAffinityChartHelper.CreateChart"/>
    internal static Chart CreateAffinityChartWithCurves(Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series,
        IEnumerable<string> hiddenSeriesGroupKeys, KineticsAffinityModel kineticsAffinityModel, bool isLogarithmicScale, bool isIncludeGuidingCurves)
    {
        // The series view model is created once and reused for the sample points, the fit curves
        // and the boundary lines, so all three come from the same series state.
        var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
        // The excluded-data and marker flags come from the model, so the exported points match the
        // current display settings.
        var affinitySampleCurves = seriesViewModel.AffinitySampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown);
        // Each sample point is cast to AffinityPointViewModel to reach its underlying curve model;
        // any other IChartPoint type would throw InvalidCastException here.
        IEnumerable<ICurveModel> curveModels = affinitySampleCurves.Select(a => ((Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.AffinityPointViewModel)a).Curve);
        var chartWithKeyMap = CreateAffinityChart(kineticsAffinityViewModel, series, hiddenSeriesGroupKeys, curveModels);
        var chart = chartWithKeyMap.chart;
        var curveKeyToLegendKeyDictionary = chartWithKeyMap.curveKeyToLegendKeyDictionary;
        var markerProvider = new MarkerProvider(kineticsAffinityModel.MarkerModel);
        // Each step writes to a different chart collection: sample points go to Curves, fits to
        // FittedCurves and lines to BoundaryLines.
        AddAffinityCurves(affinitySampleCurves, curveKeyToLegendKeyDictionary, kineticsAffinityModel.VariableAndResponseInjectionProvider, markerProvider, chart);
        // isIncludeGuidingCurves is passed on as the flag that shows the Rmax-expected and extra
        // fit curves.
        AddAffinityFitCurves(series, isLogarithmicScale, isIncludeGuidingCurves, seriesViewModel, chart);
        AddBoundaryLines(kineticsAffinityViewModel, isLogarithmicScale, isIncludeGuidingCurves, seriesViewModel, chart);
        return chart;
    }

    private static void AddAffinityFitCurves(SeriesModel series, bool isLogarithmicScale, bool isIncludeGuidingCurves,
        Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesViewModel seriesViewModel, Chart chart)
    {
        // Extrapolation is off here, so the fit curves only span the x range built from the sample
        // curves.
        var curves = GetAffinityFitCurves(series, isLogarithmicScale, seriesViewModel, extrapolateAffinityCurves: false, isIncludeGuidingCurves);
        chart.FittedCurves.AddRange(curves);
    }

    private static (Chart chart, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary) CreateAffinityChart(
        Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.KineticsAffinityViewModel kineticsAffinityViewModel,
        SeriesModel series, IEnumerable<string> hiddenSeriesGroupKeys, IEnumerable<ICurveModel> curveModels)
    {
        var kinData = kineticsAffinityViewModel.Model;
        // The settings view model is taken from the sensorgrams dashboard, while captions come
        // from the model itself.
        var chartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.AffinityChartSettingsViewModel;
        var captionModel = kinData.AffinityChartCaptionModel;
        var systemCaption = kinData.CreateAffinitySystemCaption(series);
        // The helper returns the chart together with the map that later assigns each sample curve
        // its legend key.
        return ExportServiceKineticsAffinityChartHelper.CreateChart(kineticsAffinityViewModel, series, hiddenSeriesGroupKeys, curveModels,
            ChartType.Scatter, chartSettingsViewModel, captionModel, systemCaption);
    }

    private static void AddAffinityCurves(List<IChartPoint> affinitySampleCurves, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary,
        VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IMarkerProvider markerProvider, Chart chart)
    {
        foreach (var affinityChartPoint in affinitySampleCurves)
        {
            var curve = CreateAffinityCurve(curveKeyToLegendKeyDictionary, affinityChartPoint, variableAndResponseInjectionProvider, markerProvider);
            chart.Curves.Add(curve);
        }
    }

    private static Curve CreateAffinityCurve(CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary,
        IChartPoint curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IMarkerProvider markerProvider)
    {
        // The color is read through the IChartPoint interface, but the key, metadata and
        // coordinates need the concrete point type.
        var point = (Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.AffinityPointViewModel)curve;

        var curveKey = point.Curve.CurveKey;
        // The curve key string names the exported curve, and the same key is looked up in the
        // legend map below.
        var affinityCurve = CurveFactory.CreateCurve(CurveType.General, curveKey.AsString());
        ExportServiceCurveHelper.SetCurveMetadata(affinityCurve, point.Curve, variableAndResponseInjectionProvider, markerProvider);

        affinityCurve.DisplayProperties.CurveColorRgb = curve.Color.ToString();

        // Each exported sample curve holds exactly one point, the sample's X and Y.
        affinityCurve.XValues.Values.Add(point.Point.X);
        affinityCurve.YValues.Values.Add(point.Point.Y);
        affinityCurve.DisplayProperties.LegendKey = curveKeyToLegendKeyDictionary.GetLegendKeyFor(curveKey);
        return affinityCurve;
    }

    internal static List<Curve> GetAffinityFitCurves(SeriesModel series, bool isLogarithmicScale, Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesViewModel seriesViewModel,
        bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
    {
        var affinityCurves = new List<Curve>();
        // showRmaxExpectedAndExtraCurves controls whether the Rmax-expected and extra curves are
        // included among the fit curves.
        var fitCurves = seriesViewModel.CreateAffinityFitCurves(isLogarithmicScale, extrapolateAffinityCurves, showRmaxExpectedAndExtraCurves);
        foreach (var fitCurve in fitCurves)
        {
            // The dash style is chosen per fit curve from its shape.
            var curve = CreateFitCurve(series, isLogarithmicScale, fitCurve, extrapolateAffinityCurves, GetDashStyle(fitCurve.Shape));
            affinityCurves.Add(curve);
        }
        return affinityCurves;
    }

    /// <summary>
    /// Line maps to Solid. MediumDistanceDashed and every other shape fall through to Dash, so any
    /// shape not listed renders dashed.
    /// </summary>
    private static DashStyles GetDashStyle(ChartCurveShape shape)
    {
        switch (shape)
        {
            case ChartCurveShape.Line:
                return DashStyles.Solid;
            case ChartCurveShape.MediumDistanceDashed:
                return DashStyles.Dash;
        }

        return DashStyles.Dash;
    }

    private static Curve CreateFitCurve(SeriesModel series, bool isLogarithmicScale, ICalculatedCurve fitCurve, bool extrapolateAffinityCurves, DashStyles dashStyle)
    {
        // The fit curve's tooltip serves as its key.
        var sourceKey = fitCurve.Tooltip;

        var curve = CurveFactory.CreateCurve(CurveType.General, sourceKey);
        // Every fit curve gets the same FitColor, stored as the brush's string form, unlike sample
        // points, which keep their own color.
        var brush = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
        curve.DisplayProperties.CurveColorRgb = brush.ToString();
        curve.DisplayProperties.DashStyle = EnumDataConverter.ToEnumData(dashStyle);
        // If no data points can be computed, the curve is still returned, just without values.
        AddFitCurveDataPoints(series, isLogarithmicScale, curve, extrapolateAffinityCurves, fitCurve);
        return curve;
    }

    private static void AddFitCurveDataPoints(SeriesModel series, bool isLogarithmicScale, Curve curve,
        bool extrapolateAffinityCurves, ICalculatedCurve fitCurve)
    {
        // The pattern matches only when CurrentFitModelAffinity is non-null, its Results is
        // non-null and IsValid is true. A null model, null results or an invalid fit all leave the
        // curve empty.
        if (series.CurrentFitModelAffinity is not { Results.IsValid: true })
        {
            return;
        }
        // The x positions depend on the sample curves, the log-scale flag and extrapolation; a
        // null array means there is nothing to plot.
        var xVariableValues = FitModelAffinity.CreateXArray(series.SampleCurves, isLogarithmicScale, extrapolateAffinityCurves);
        if (xVariableValues == null)
        {
            return;
        }
        // The fit curve evaluates its y values at exactly these x positions.
        var yValues = fitCurve.CalculateYValues(xVariableValues);
        if (yValues == null)
        {
            return;
        }
        // The lists are assigned only after both arrays proved non-null, so a curve never receives
        // x values without y values.
        curve.XValues.Values = ExportServiceCurveHelper.CopyDoubleArrayToList(xVariableValues);
        curve.YValues.Values = ExportServiceCurveHelper.CopyDoubleArrayToList(yValues);
    }

    /// <summary>
    /// show the expected Rmax boundary line and ideally also a line left of "do not trust" region which is currently not implemented in the GUI
    /// </summary>
    private static void AddBoundaryLines(Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.KineticsAffinityViewModel kineticsAffinityViewModel, bool isLogarithmicScale, bool isIncludeGuidingCurves,
        Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesViewModel seriesViewModel, Chart chart)
    {
        var isSteadyStateLineShownThumbs = kineticsAffinityViewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.ShowSteadyStateAffinityLine;
        var isSteadyStateLineShownSensorgrams = kineticsAffinityViewModel.DashboardSensorgramsViewModel.ShowSteadyStateAffinityLine;
        // The steady-state line counts as shown if either the thumbnails or the sensorgrams
        // dashboard enables it.
        var showLines = isSteadyStateLineShownThumbs || isSteadyStateLineShownSensorgrams;
        var chartBoundaries = seriesViewModel.CreateLines(isLogarithmicScale, showLines, isIncludeGuidingCurves);
        foreach (var boundaryLine in chartBoundaries)
        {
            // The position is encoded through DoubleBase64Factory, and the dash style uses the
            // same shape mapping as the fit curves.
            var chartBoundaryLine = new ChartBoundary
            {
                ColorRgb = boundaryLine.Color.ToString(),
                Horizontal = boundaryLine.Horizontal,
                Position = DoubleBase64Factory.CreateDoubleBase64(boundaryLine.Position),
                Tooltip = boundaryLine.Tooltip,
                DashStyle = EnumDataConverter.ToEnumData(GetDashStyle(boundaryLine.Shape))
            };
            chart.BoundaryLines.Add(chartBoundaryLine);
        }
    }
}
