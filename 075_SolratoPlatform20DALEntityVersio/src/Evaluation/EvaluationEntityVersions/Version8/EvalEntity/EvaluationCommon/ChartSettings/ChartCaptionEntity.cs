/*
 * Holds two separate flags for showing the system caption and a custom caption, plus the custom
 * caption text; both flags may be on at once.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }
        public bool IsCustomCaptionShown { get; set; }
        public string CustomCaption { get; set; }
    }
}
