/*
 * Visibility flags for the sensorgram panes, excluded data and curve markers. All start false
 * because no defaults are set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram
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
