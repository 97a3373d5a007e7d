/*
 * Stores which caption a chart shows, either the system caption or a custom one, together with the
 * custom caption's text, which may be null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Represents the chart caption
    /// </summary>
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }

        public bool IsCustomCaptionShown { get; set; }

        public string CustomCaption { get; set; }
    }
}
