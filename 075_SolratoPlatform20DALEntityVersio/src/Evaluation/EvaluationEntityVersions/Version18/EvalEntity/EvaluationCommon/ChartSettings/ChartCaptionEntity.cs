/*
 * Controls the chart caption: whether the system caption and the custom caption are shown, and the
 * custom caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }
        public bool IsCustomCaptionShown { get; set; }
        public string CustomCaption { get; set; }
    }
}
