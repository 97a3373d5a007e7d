/*
 * Visibility flags for the plot evaluation view, held by PlotEntity.GuiState; compared with the
 * kinetics counterpart it has plot and sensorgram flags instead of chart, result table and map
 * flags.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    /// <summary>
    /// GuiState for Affinity Plots
    /// </summary>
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
