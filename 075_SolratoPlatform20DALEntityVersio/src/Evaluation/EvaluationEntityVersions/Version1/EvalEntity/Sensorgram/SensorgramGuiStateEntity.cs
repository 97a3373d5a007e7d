/*
 * Stores on/off flags for the sensorgram view's panels, excluded data display and curve markers;
 * all default to false.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram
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
