/*
 * Panel and display visibility flags for the sensorgram view; each one defaults to false on a new
 * instance.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram {
    public class SensorgramGuiStateEntity {
        #region Properties

        public bool IsThumbnailsVisible { get; set; }
        public bool IsSensorgramsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }

        #endregion
    }
}
