/*
 * Serializable pairing of a ColorByChoiceType value with a flag that records whether that choice
 * is selected.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings
{
    [Serializable()]
    public class ColorByChoiceEntity
    {
        public Boolean IsSelected { get; set; }
		
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
