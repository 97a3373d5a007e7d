/*
 * Exposes one group's curve-analysis evaluator as plottable curve data, together with the group
 * and color-group names, a tooltip and the underlying curve collection, all fixed at construction.
 */
using System.Linq;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisCalculatedCurveViewModel: PropertyChangedNotifier, IPlotCalculatedCurveData
    {
        private readonly ICurveAnalysisEvaluator _calculation;

        /// <summary>
        /// Enumerates the evaluator's result once with ToList, then copies it into an array of the
        /// same length. The output length follows the evaluator rather than the input: three x
        /// values give three y values only if the evaluator returns three.
        /// </summary>
        public double[] CalculateYValues(double[] xValues)
        {
            var index = 0;
            var values = _calculation.Evaluate(xValues).ToList();
            var result = new double[values.Count];
            foreach (var value in values)
            {
                result[index] = value;
                index++;
            }

            return result;
        }

        public string GroupName { get; }
        public string ColorGroupName { get; }
        public string Tooltip { get; }
        public IEnumerableCurveModelCollection CurveData { get; }

        public CurveAnalysisCalculatedCurveViewModel(ICurveAnalysisEvaluator calculation, string groupName, string colorGroupName, string tooltip, IEnumerableCurveModelCollection curveData)
        {
            _calculation = calculation;
            GroupName = groupName;
            ColorGroupName = colorGroupName;
            Tooltip = tooltip;
            CurveData = curveData;
        }
    }
}
