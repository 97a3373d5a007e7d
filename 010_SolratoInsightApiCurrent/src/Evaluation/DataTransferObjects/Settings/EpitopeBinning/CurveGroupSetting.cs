/*
 * Epitope binning setting for one curve group; it holds only its BoundaryLines.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class CurveGroupSetting
    {
        public BoundaryLines BoundaryLines { get; set; }
    }

    /// <summary>
    /// Four line positions stored as DoubleBase64. The class keeps no ordering between lower and
    /// upper, or between left and right.
    /// </summary>
    public class BoundaryLines
    {
        public DoubleBase64 HorizontalLowerPosition { get; set; }
        public DoubleBase64 HorizontalUpperPosition { get; set; }
        public DoubleBase64 VerticalLeftPosition { get; set; }
        public DoubleBase64 VerticalRightPosition { get; set; }
    }
}
