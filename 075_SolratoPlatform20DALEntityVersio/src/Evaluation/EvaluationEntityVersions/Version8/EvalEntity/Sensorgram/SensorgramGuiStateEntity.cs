/*
 * Keeps the on/off state of the sensorgram view's thumbnail, sensorgram, table and settings
 * panels, and whether excluded data and curve markers are shown; all start false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram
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
