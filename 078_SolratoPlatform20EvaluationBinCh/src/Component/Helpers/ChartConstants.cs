/*
 * Fixed layout ratios for the circular chart, with radii given as fractions of a 463-unit radius.
 * Sectors span 200/463 to 450/463 and tags continue outward from 450/463 to 463/463, so the two
 * rings touch, and the connection radius matches the sectors' inner edge.
 */
namespace Solrato.Platform20.Evaluation.BinChart.Component.Helpers
{
    static class ChartConstants
    {
        /// <summary>
        /// Use value 463 to obtain the radius factors.
        /// </summary>
        private const double Denominator = 463;

        public const double TagAngleFactor = 0.6;
        public const double TagInnerRadiusFactor = 450 / Denominator;
        public const double TagOuterRadiusFactor = 463 / Denominator;

        public const double ConnectionRadiusFactor = 200 / Denominator;
        public const double ConnectionMinRadius = 15;

        public const double ArrowAspectRatio = 1.618;
        public const double ArrowHeightFactor = 0.023890784982935155;
        public const double ArrowMinHeight = 7;
        public const double ArrowMaxHeight = 10;

        public const int SectorGapFactor = 3;
        public const double SectorInnerRadiusFactor = 200 / Denominator;
        public const double SectorOuterRadiusFactor = 450 / Denominator;

        public const double MarkerFactor = 18;
        /// <summary>
        /// FontInformation multiplies this by the font height to get the separator radius offset.
        /// </summary>
        public const double SeparatorDeltaRadiusFactor = 1.75;
    }
}
