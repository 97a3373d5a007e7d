/*
 * Pairs one color-by choice type with a flag telling whether it is the selected one.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ColorByChoiceEntity
    {
        public bool IsSelected { get; set; }

        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
