/*
 * Pairs one colour-by choice type with a flag telling whether that choice is selected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ColorByChoiceEntity
    {
        public bool IsSelected { get; set; }
        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
