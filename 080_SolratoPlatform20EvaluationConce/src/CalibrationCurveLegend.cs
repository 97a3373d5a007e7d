/*
 * Turns calibration curves into legend entries, one per curve across all groups in group order.
 * Each entry is labelled with the curve number and colored from the shared color map.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class CalibrationCurveLegend
    {
        private readonly ConcentrationColorMap _colorMap;

        public CalibrationCurveLegend(ConcentrationColorMap colorMap)
        {
            _colorMap = colorMap;
        }

        public List<ILegendItem> CreateLegendItems(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups)
        {
            // There is no deduplication, so a curve number that appears in two groups yields two
            // entries.
            return groups.SelectMany(g => g.CalibrationCurves).Select(c => LegendItem(c.Number)).ToList();
        }

        private ILegendItem LegendItem(int number)
        {
            // Number 3 gives "Calibration curve 3", formatted with the current culture, and a
            // brush made from curve 3's mapped color.
            return new LegendItem(number, "Calibration curve " + number.ToString(CultureInfo.CurrentCulture), ChartColors.GetBrushFromColor(_colorMap.FindColor(number)));
        }
    }
}
