/*
 * Visibility switches for the plot view panes and for showing excluded data and curve markers; all
 * start false on a new instance.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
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
