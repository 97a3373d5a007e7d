/*
 * Fixed clipboard export presets: three landscape sizes whose width-to-height ratio is about 1.414
 * and three square sizes. The third argument, as passed to ClipboardSettings, grows with size.
 */
using Solrato.Platform20.Common.Resources.Behaviors;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public static class ChartExportSizes
    {
        /// <summary>
        /// Matches the landscape presets, for example 1200 / 848 ≈ 1.415 and 300 / 212 ≈ 1.415.
        /// </summary>
        private const double WidthByHeightProportion = 1.414;

        public static ClipboardSettings Small { get; } = new ClipboardSettings(300, 212, 12);
        public static ClipboardSettings Medium { get; } = new ClipboardSettings(750, 530, 14);
        public static ClipboardSettings Large { get; } = new ClipboardSettings(1200, 848, 20);
        public static ClipboardSettings SmallSquare { get; } = new ClipboardSettings(282, 282, 12);
        public static ClipboardSettings MediumSquare { get; } = new ClipboardSettings(707, 707, 14);
        public static ClipboardSettings LargeSquare { get; } = new ClipboardSettings(1060, 1060, 20);
    }
}
