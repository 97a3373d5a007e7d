/*
 * Remembers which parts of the sensorgram view are visible (thumbnails, sensorgrams, table,
 * settings) and whether excluded data and curve markers are shown; every flag starts false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram
{
    public class SensorgramGuiStateEntity
    {
        #region Properties

        public bool IsThumbnailsVisible { get; set; }

        public bool IsSensorgramsVisible { get; set; }

        public bool IsTableVisible { get; set; }

        public bool IsSettingsVisible { get; set; }

        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        #endregion Properties
    }
}
