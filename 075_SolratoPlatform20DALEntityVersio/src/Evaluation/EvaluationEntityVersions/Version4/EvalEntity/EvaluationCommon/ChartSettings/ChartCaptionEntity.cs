/*
 * Caption settings for a chart: separate flags for showing the system caption and the custom
 * caption, plus the custom caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }

        public bool IsCustomCaptionShown { get; set; }

        public string CustomCaption { get; set; }
    }
}
