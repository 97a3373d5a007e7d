/*
 * Holds two separate flags for showing a system caption and a custom caption, plus the custom
 * caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }
        public bool IsCustomCaptionShown { get; set; }
        public string CustomCaption { get; set; }
    }
}
