/*
 * Five display flags. The extrapolation and Kd-line options each come in a chart and a thumbnail
 * variant, plus a toggle for guiding curves.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class AffinityGuides
    {
        public bool ExtrapolateCurvesInCharts { get; set; }
        public bool ExtrapolateCurvesInThumbnails { get; set; }
        public bool ShowLinesForKdInCharts { get; set; }
        public bool ShowLinesForKdInThumbnails { get; set; }
        public bool ShowGuidingCurves { get; set; }
    }
}
