/*
 * Visibility flags for the panels of the main kinetics/affinity view, held by
 * KineticsEntity.GuiState; each is a plain auto-property, so a new instance starts with every flag
 * false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// GuiState for Main Kinetics/Affinity Plot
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
