/*
 * Records which panels of the plot view are visible and whether excluded data and curve markers
 * are shown, as seven booleans that default to false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
    public class PlotGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsPlotsVisible { get; set; }
        public bool IsSensorgramsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }
}
