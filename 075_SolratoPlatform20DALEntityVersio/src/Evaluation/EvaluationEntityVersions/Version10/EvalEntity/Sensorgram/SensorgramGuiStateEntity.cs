/*
 * Records which sensorgram view panes are visible and whether excluded data and curve markers are
 * shown; unlike the plot GUI state it has no plots-visible flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram
{
    public class SensorgramGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsSensorgramsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }
}
