/*
 * Holds the outcome of quality control: an overall validity flag, a color and message for each of
 * five checks (instrument limits, U-value, RI, curvature, residuals), a U-value advice message and
 * the residual limits. Setters are internal, so only this assembly fills the results in.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    public class QualityControlResults
    {
        /// <summary>
        /// Ordered worst first; SummaryColor relies on this order to pick the most severe color.
        /// </summary>
        private static readonly IReadOnlyCollection<QualityControlResultStatus> SummaryColors = new[]
        {
            QualityControlResultStatus.Red,
            QualityControlResultStatus.Yellow,
            QualityControlResultStatus.Green
        };

        public bool IsValid { get; internal set; }
        public QualityControlResultStatus InstrumentLimitsColor { get; internal set; }
        public QualityControlMessage InstrumentLimitsMessage { get; internal set; }
        public QualityControlResultStatus UValueColor { get; internal set; }
        public QualityControlMessage UValueMessage { get; internal set; }
        public QualityControlMessage UValueAdvice { get; internal set; }
        public QualityControlResultStatus RIColor { get; internal set; }
        public QualityControlMessage RIMessage { get; internal set; }
        public QualityControlResultStatus CurvatureColor { get; internal set; }
        public QualityControlMessage CurvatureMessage { get; internal set; }
        public QualityControlResultStatus ResidualsColor { get; internal set; }
        public QualityControlMessage ResidualsMessage { get; internal set; }
        public double ResidualLimitHigh { get; internal set; }
        public double ResidualLimitLow { get; internal set; }

        public QualityControlResultStatus SummaryColor
        {
            get
            {
                var colorsUsed = new[]
                {
                    InstrumentLimitsColor, UValueColor, RIColor, CurvatureColor, ResidualsColor
                };

                // Returns the first of Red, Yellow and Green found among the five colors, so
                // Green, Yellow, Green, Red, Green gives Red. If none of them appears, the enum's
                // default value is returned.
                return SummaryColors.FirstOrDefault(c => colorsUsed.Contains(c));
            }
        }
    }
}
