/*
 * Stores bool visibility flags for the kinetics view's panels and display options, and a new
 * instance has every flag false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    // used to restore the collapsed / expanded state of individual elements when CopyEvaluation
    public class KineticsGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsChartsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Each flag is independent, since nothing here checks one against another, so any
        /// combination can be stored.
        /// </summary>
        public bool IsExcludedDataShown { get; set; }
        public bool IsResultTableVisible { get; set; }
        public bool IsOnOffRateMapVisible { get; set; }
        public bool IsKdMapVisible { get; set; }

        public bool IsCurveMarkersShown { get; set; }
    }
}
