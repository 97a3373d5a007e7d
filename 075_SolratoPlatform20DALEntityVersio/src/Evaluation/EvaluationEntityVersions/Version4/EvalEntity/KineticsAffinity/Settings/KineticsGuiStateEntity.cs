/*
 * Records which panes and overlays of the kinetics view are shown as independent flags. A new
 * instance has every flag off until it is set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// A set of UI state data.
    /// </summary>
    public class KineticsGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsChartsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }

        public bool IsResultTableVisible { get; set; }

        public bool IsOnOffRateMapVisible { get; set; }
        public bool IsKdMapVisible { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }
}
