/*
 * Builds the hover text for a single concentration point. It wraps a CurveTooltip, which supplies
 * the curve description, injection data and marker/exclusion lines, and inserts a
 * calculated-concentration line among them. Create builds the wrapped CurveTooltip from an
 * injection data provider, while the public constructor takes one that already exists.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationTooltip
    {
        private readonly CurveTooltip _curveTooltip;

        public static ConcentrationTooltip Create(ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            return new ConcentrationTooltip(new CurveTooltip(curveTooltipInjectionDataProvider));
        }

        public ConcentrationTooltip(CurveTooltip curveTooltip)
        {
            _curveTooltip = curveTooltip;
        }

#region Point

        /// <summary>
        /// Lines appear in call order: curve information, "Calc. conc.", injection data, then
        /// markers and exclusion. Only the injection step uses the wrapped instance; the other
        /// steps are static calls.
        /// </summary>
        public string PointTooltip(PointModel point, ChannelNormalizationMode channelNormalizationMode)
        {
            var tooltipBuilder = new TooltipBuilder();
            var curve = point.Curve;
            CurveTooltip.CurveInformation(tooltipBuilder, curve);
            tooltipBuilder.LineWithTitle("Calc. conc.", PointConcentration(point, channelNormalizationMode));
            _curveTooltip.AddInjectionData(tooltipBuilder, curve);
            CurveTooltip.AddMarkersAndExclude(tooltipBuilder, curve);
            return tooltipBuilder.Build();
        }

        private static string PointConcentration(PointModel point, ChannelNormalizationMode channelNormalizationMode)
        {
            // The value depends on the normalization mode, so the same point shows a different
            // concentration after the mode changes.
            var calculatedConcentration = point.GetCalculatedConcentration(channelNormalizationMode);
            var viewModel = new ConcentrationValueViewModel(calculatedConcentration, point.ConcentrationUnit);
            return viewModel.CalculatedConcentrationWithUnit;
        }

        #endregion
    }
}
