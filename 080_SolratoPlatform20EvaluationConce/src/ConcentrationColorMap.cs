/*
 * Looks up a chart color by integer curve index in a CurveColorMap keyed by strings. Using the
 * invariant culture makes index 12 always become "12", whatever the locale.
 */
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Common.Resources.Styles;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationColorMap
    {
        private readonly CurveColorMap _curveColorMap = new CurveColorMap(null);

        public BrushesAndCommon.ChartColor FindColor(int curveIndex)
        {
            return _curveColorMap.FindColor(curveIndex.ToString(CultureInfo.InvariantCulture));
        }
    }
}
