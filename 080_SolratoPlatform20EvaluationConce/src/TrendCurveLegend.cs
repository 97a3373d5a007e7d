/*
 * Builds chart legend entries for calibration trend curves. Every trend in every thumbnail group
 * becomes one item, in group order, labelled with its expected concentration and unit and coloured
 * from the shared color map by the trend's number.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class TrendCurveLegend
    {
        private readonly ConcentrationColorMap _colorMap;
        
        public TrendCurveLegend(ConcentrationColorMap colorMap)
        {
            _colorMap = colorMap;
        }

        public List<ILegendItem> CreateLegendItems(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups)
        {
            // Nothing is deduplicated: trends with the same number in two groups produce two
            // legend items.
            return groups.SelectMany(g => g.CalibrationTrends)
                .Select(c => LegendItem(c.ExpectedConcentration, c.ConcentrationUnit, c.Number)).ToList();
        }

        /// <summary>
        /// The trend number is used both as the item's identifier and as the key for the color map.
        /// The concentration is formatted to three digits in fixed-point or scientific notation
        /// before the unit's display text.
        /// </summary>
        private ILegendItem LegendItem(float expectedConcentration, Evaluation.EvaluationManagement.DataModels.ConcentrationUnitDataModelType concentrationUnit, int number)
        {
            return new LegendItem(number,
                "Calibration trend " + ValueFormatter.Format(expectedConcentration, ValueFormatType.ThreeDigitsFixedPointOrScientific) + " " + concentrationUnit.ToStringForDisplay(),
                Common.Resources.Styles.BrushesAndCommon.ChartColors.GetBrushFromColor(_colorMap.FindColor(number)));
        }
    }
}
