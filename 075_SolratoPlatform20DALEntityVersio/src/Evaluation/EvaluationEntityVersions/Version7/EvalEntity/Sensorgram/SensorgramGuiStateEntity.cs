/*
 * Holds six visibility flags for the sensorgram view, the same as PlotGuiStateEntity without
 * IsPlotsVisible. Each starts as false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Sensorgram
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
