/*
 * One colour-by option: its choice type and whether it is the selected one.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ColorByChoiceEntity
    {
        public bool IsSelected { get; set; }

        public ColorByChoiceType ColorByChoiceType { get; set; }
    }
}
