/*
 * Holds visibility flags for the sensorgram view. It has the same flags as PlotGuiStateEntity
 * except IsPlotsVisible.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment;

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
