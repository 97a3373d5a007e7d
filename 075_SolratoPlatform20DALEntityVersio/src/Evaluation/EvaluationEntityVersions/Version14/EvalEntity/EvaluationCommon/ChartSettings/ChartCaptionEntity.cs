/*
 * Serializable caption options: two independent show flags, one for the system caption and one for
 * the custom caption, plus the custom caption text.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings
{
    [Serializable()]
    public class ChartCaptionEntity
    {
        public Boolean IsSystemCaptionShown { get; set; }

        public Boolean IsCustomCaptionShown { get; set; }

        public String CustomCaption { get; set; }
    }
}
