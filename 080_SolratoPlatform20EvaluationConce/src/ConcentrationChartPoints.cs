/*
 * Builds the chart points of a concentration chart from point models. CreatePoints runs each model
 * through a fixed pipeline: filter out excluded curves, map to chart coordinates, then pick the
 * color, shape, label and tooltip through the public Find helpers. Whether a curve is excluded is
 * the main rule throughout. Excluded points are dropped unless the GUI state shows excluded data,
 * and when shown they get the excluded brush and shape.
 */
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public static class ConcentrationChartPoints
    {
        /// <summary>
        /// Ignores the point, so it can be passed as the colorMap delegate when every point should
        /// be black.
        /// </summary>
        public static BrushesAndCommon.ChartColor CreateBlackPoints(PointModel point)
        {
            return BrushesAndCommon.ChartColor.Black;
        }

        public static List<IChartPoint> CreatePoints(
            IEnumerable<PointModel> pointModels,
            IMarkersGuiState guiState,
            DataLabelsModel dataLabels,
            ChannelNormalizationMode channelNormalizationMode,
            Func<PointModel, ChannelNormalizationMode, Point?> toChartPoint,
            Func<PointModel, BrushesAndCommon.ChartColor> colorMap,
            ConcentrationChartControlType controlType,
            bool thumbnail,
            ConcentrationTooltip tooltip)
        {
            // Points of excluded curves pass only when the GUI state shows excluded data.
            return pointModels
                .Where(p => guiState.IsExcludedDataShown || p.Curve.Markers.Included)
                .Select(p => new { point = toChartPoint(p, channelNormalizationMode), p })
                .Where(s => s.point.HasValue)
                .Select(s => (IChartPoint)new PointViewModel(
                    s.p.Curve,
                    s.point.GetValueOrDefault(),
                    FindColor(s.p, colorMap),
                    FindShape(s.p, guiState, controlType),
                    FindLabel(s.p, dataLabels, thumbnail),
                    FindTooltip(s.p, channelNormalizationMode, thumbnail, tooltip)))
                .ToList();
        }

        public static BrushesAndCommon.ChartColor FindColor(PointModel point, Func<PointModel, BrushesAndCommon.ChartColor> colorMap)
        {
            // The excluded brush takes priority, so colorMap is called only for points of included
            // curves.
            return point.Curve.Markers.Excluded ? PresentationConstants.CurveBrushExcluded : colorMap(point);
        }

        /// <summary>
        /// Exclusion is checked before control type, so an excluded control point uses the excluded
        /// shape. Each shape has a marker variant, used only when the curve has a marker and curve
        /// markers are shown.
        /// </summary>
        public static ChartPointShape FindShape(
            PointModel point, IMarkersGuiState guiState, ConcentrationChartControlType controlType)
        {
            ICurveModel curve = point.Curve;
            bool markers = curve.Markers.HasCurveAnyMarker() && guiState.IsCurveMarkersShown;
            if (curve.Markers.Excluded)
            {
                return markers ? ChartPointShape.PlotPointExcludedWithMarker : ChartPointShape.PlotPointExcluded;
            }

            if (controlType == ConcentrationChartControlType.Control)
            {
                return markers ? ChartPointShape.PlotPointControlWithMarker : ChartPointShape.PlotPointControl;
            }
            return markers ? ChartPointShape.PlotPointWithMarker : ChartPointShape.PlotPoint;
        }
        
        public static IChartLabel FindLabel(PointModel point, DataLabelsModel dataLabels, bool thumbnail)
        {
            // Thumbnails and a missing or empty label selection both give the shared no-label
            // instance. Otherwise the text is the point's curve formatted for the selected column.
            if (thumbnail || dataLabels?.Selected == null)
            {
                return NoLabel.NoLabelInstance;
            }

            return new EvaluationPointLabel(ConcentrationColumnDisplayNames.Format(point.Curve, dataLabels.Selected));
        }

        /// <summary>
        /// The tooltip is built lazily inside the delegate, so nothing is computed until the chart
        /// asks for it. Thumbnails get a delegate that returns null.
        /// </summary>
        public static TooltipCreator FindTooltip(PointModel point, ChannelNormalizationMode channelNormalizationMode, bool thumbnail, ConcentrationTooltip tooltip)
        {
            if (thumbnail)
            {
                return new TooltipCreator(() => null);
            }
            return new TooltipCreator(() => tooltip.PointTooltip(point, channelNormalizationMode));
        }
    }
}
