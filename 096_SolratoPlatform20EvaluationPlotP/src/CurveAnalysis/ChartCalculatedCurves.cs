/*
 * Keeps a chart's calculated curves in step with the current group selection. On construction and
 * on each UpdateCurves call, it removes every calculated curve from the chart, asks the data
 * provider for the active curves of the selected groups, and wraps each one in a
 * ChartCalculatedCurve whose brush comes from the caller's color function. Dispose removes the
 * chart's calculated curves again.
 */
using System;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class ChartCalculatedCurves
    {
        private readonly PlotChartViewModel _chart;
        private readonly IGroupSelector _groupSelection;
        private readonly ICurveAnalysisCalculatedCurvesDataProvider _curvesDataProvider;

        public ChartCalculatedCurves(ICurveAnalysisCalculatedCurvesDataProvider curvesDataProvider, IGroupSelector groupSelection, PlotChartViewModel chart, Func<IEnumerableCurveModelCollection, ChartColor> getColor)
        {
            _curvesDataProvider = curvesDataProvider;
            _groupSelection = groupSelection;
            _chart = chart;
            UpdateCurves(getColor);
        }

        public void UpdateCurves(Func<IEnumerableCurveModelCollection, ChartColor> getColor)
        {
            // Clearing first means that a repeated update replaces the curves instead of adding
            // duplicates next to the old ones.
            _chart.RemoveAllCalculatedCurves();
            _curvesDataProvider.ActiveCurves(_groupSelection.SelectedItems())
                               .ForEach(c => _chart.AddCalculatedCurve(new ChartCalculatedCurve(c.CalculateYValues, c.Tooltip, GetBrush(getColor, c.CurveData))));
        }

        /// <summary>
        /// Passes the curve collection to the caller's color function, then turns the resulting
        /// chart color into a brush.
        /// </summary>
        public static Brush GetBrush(Func<IEnumerableCurveModelCollection, ChartColor> getColor, IEnumerableCurveModelCollection curves) =>
            ChartColors.GetBrushFromColor(getColor(curves));

        public void Dispose()
        {
            _chart.RemoveAllCalculatedCurves();
        }
    }
}
