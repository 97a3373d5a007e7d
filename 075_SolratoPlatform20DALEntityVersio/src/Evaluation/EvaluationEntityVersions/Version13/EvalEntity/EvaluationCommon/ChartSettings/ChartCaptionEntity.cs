/*
 * Stores a chart's caption flags: whether the system caption and the custom caption are shown, and
 * the text of the custom caption.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }

        public bool IsCustomCaptionShown { get; set; }

        public string CustomCaption { get; set; }
    }
}
