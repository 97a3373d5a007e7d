/*
 * Keeps system and custom caption visibility as independent flags; CustomCaption is stored even
 * while hidden.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }

        public bool IsCustomCaptionShown { get; set; }

        public string CustomCaption { get; set; }
    }
}
