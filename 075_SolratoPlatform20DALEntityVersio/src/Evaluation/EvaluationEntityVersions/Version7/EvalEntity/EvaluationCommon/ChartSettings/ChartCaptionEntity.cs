/*
 * Flags for showing the system and custom captions, along with the custom caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }
        public bool IsCustomCaptionShown { get; set; }
        public string CustomCaption { get; set; }
    }
}
