/*
 * Controls a chart caption: separate flags show the system caption and a custom caption, whose
 * text is stored here.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartCaptionEntity
    {
        public bool IsSystemCaptionShown { get; set; }

        public bool IsCustomCaptionShown { get; set; }

        public string CustomCaption { get; set; }
    }
}
